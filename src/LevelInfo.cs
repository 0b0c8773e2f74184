/*
 * Drives the level-details popup on the map screen. Init fills the title, description, minimap and
 * star icons for one level index, registers the popup with MapController so Escape can close it,
 * and shows the game-mode toggle state. OnClick stores the index in selectedLevel and asks
 * LoadingController to close into scene "Map" plus the index. Close unregisters and hides the
 * popup.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class LevelInfo : MonoBehaviour {
	/// <summary>
	/// Static so the chosen level survives the scene change that OnClick starts.
	/// </summary>
	public static int selectedLevel = 1;

	public Text title;
	public Text des;
	public Image minimap;
	public GameObject[] stars;
	public Animator anim;
	public SpriteAtlas miniMapAtlas;
	public Animator gameModeAnim;

	int gameMode;

	int index;

	public Text buttonText;

	public void OnClick() {
		// Level 12 is labelled as not yet playable in Init, so clicking it starts no scene load.
		if (index == 12) {
			return;
		}

		selectedLevel = index;

		LoadingController.instance.Close("Map" + index);

		Constant.LogAnalytics("Saga", "play", "map" + index, 0);

		SoundManager.PlaySound("play");
	}

	public void Init(int pIndex) {
		gameObject.SetActive(true);

		MapController.instance.popup = gameObject;

		index = pIndex;

		int starCount = Constant.GetLevelStars(index);
		// A star is shown when its position is below the saved count, so 2 stars lights stars[0]
		// and stars[1].
		for (int i = 0; i < stars.Length; i++) {
			stars[i].SetActive(i < starCount);
		}

		string strData = string.Empty;
		strData += "STORY " + index + ": " ;
		// The index is formatted with two digits, so level 3 looks up "Story03_Title" and
		// "Story03".
		strData += CustomLocalization.Get("Story" + index.ToString("00") + "_Title");

		des.text = CustomLocalization.Get("Story" + index.ToString("00"));
		title.text = strData;
		minimap.sprite = miniMapAtlas.GetSprite("minimap" + index);
		anim.Play("play", 0, 0f);

		Constant.LogAnalytics("Saga", "select", "map" + index, 0);

		if (index == 12) {
			buttonText.text = "Comming soon";
		}
		else {
			buttonText.text = "Battle";
		}

		gameMode = Constant.GetGameMode();
		if (gameMode == 1) {
			// A normalized time of 1 jumps straight to the end of the toggle animation instead of
			// playing it.
			gameModeAnim.Play("TurnOn", 0, 1);
		}
		else {
			gameModeAnim.Play("TurnOff", 0, 1);
		}
	}

	public void Close() {
		// Clears the registration only if this popup still owns it, so another popup that replaced
		// it is left alone.
		if (MapController.instance.popup == gameObject) {
			MapController.instance.popup = null;
		}

		gameObject.SetActive(false);

		SoundManager.PlaySound("touch");
	}

	public void SwitchGameMode() {
		// SwitchGameMode returns the new mode, so the toggle graphic follows whatever value it
		// stores.
		gameMode = Constant.SwitchGameMode();
		if (gameMode == 1) {
			gameModeAnim.Play("TurnOn", 0, 1);
		}
		else {
			gameModeAnim.Play("TurnOff", 0, 1);
		}
	}
}
