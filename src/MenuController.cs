/*
 * Title-screen controller. Start wipes saved prefs when the stored version is not "1.0", counts
 * launches, and shows the ready prompt after 3 s. The first tap after that opens the game-mode
 * chooser once; later taps, or Normal and Impossible, log the mode and start the story.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
	public static MenuController instance;
	public GameObject ready;
	public GameObject gameMode;
	public LoadingController loading;
	public StoryController storyControl;
	public GameObject exitPopup;
	// Use this for initialization
	void Start () {
		instance = this;

		// The current version is stored after the wipe, so the wipe runs only once.
		if (Constant.GetStringPref("version", string.Empty) != "1.0") {
			PlayerPrefs.DeleteAll();
			Constant.SetStringPref("version", "1.0");
		}

		Invoke("Ready", 3f);

		Constant.LogAnalytics("Splash", "information", "active user", 0);

		int playCount = Constant.GetIntPref("play_count", 0);
		playCount++;
		Constant.SetIntPref("play_count", playCount);
		Constant.LogUserProperty("Play_count", playCount.ToString());
	}

	void Ready() {
		ready.SetActive(true);
	}

	public void OnStart() {
		// Acts only on a mouse-up in the same frame, and only after the ready prompt is showing.
		if (ready.activeInHierarchy == false || Input.GetMouseButtonUp(0) == false) {
			return;
		}

		if (Constant.GetBoolPref("showgamemode", false) == false)
		{
			gameMode.SetActive (true);
			Constant.SetBoolPref("showgamemode", true);
		}
		else
		{
			StartGame ();
			// Disabling stops Update, so Escape no longer toggles the exit popup.
			enabled = false;
		}
	}

	public void Normal() {
		// Mode 1 is normal; StartGame logs any other value as hard mode.
		Constant.SetIntPref("game_mode", 1);
		StartGame();
	}

	public void Impossible() {
		Constant.SetIntPref("game_mode", 2);
		StartGame();
	}

	void StartGame() {
		if (Constant.GetGameMode() == 1) {
			Constant.LogAnalytics("Splash", "information", "normal mode", 0);
		}
		else {
			Constant.LogAnalytics("Splash", "information", "hard mode", 0);
		}

		storyControl.Active();
	}

	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (exitPopup.activeInHierarchy == false) {
				exitPopup.SetActive(true);
			}
			else {
				exitPopup.SetActive(false);
			}
		}
	}
}
