/*
 * Level-select map screen controller. Awake sets the time scale, loads progress and gem count,
 * logs analytics, and may open the room chosen by firstIndex. Start computes the scroll limits for
 * the screen's aspect, and EasyTouch drags move the map within them. The popup field holds the
 * open panel, so Escape closes that before leaving to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;

public class MapController : MonoBehaviour {
	public static MapController instance = null;

	[System.NonSerialized]
	public int current_level;

	[System.NonSerialized]
	public int maplevel;

	public LevelInfo levelInfo;
	public Text rubyTxt;
	public HeroRoom heroRoom;
	public UpgradeRoom upgradeRoom;
	public ShopItem shopItem;
	public WikiRoom wikiRoom;
	public Transform listLevel;

	/// <summary>
	/// Set before this scene loads to open a room on arrival: 1 is the hero room, 2 upgrade and 3
	/// shop. It is reset to 0 after use.
	/// </summary>
	public static int firstIndex;

	[System.NonSerialized]
	public GameObject popup;


	public int GoldBoxCount {
		set {
			goldBoxCount = value;
			// The setter also saves the value as a pref; writing the field alone does not.
			Constant.SetIntPref("goldbox", goldBoxCount);
		}
		get {
			return goldBoxCount;
		}
	}


	// Use this for initialization
	void Awake() {

		// Time.timeScale carries over between scene loads, so normal speed is restored here.
		Time.timeScale = 1f;
		instance = this;

		current_level = Constant.GetCurrentLevel();
		maplevel = Constant.GetCurrentMapLevel();

		SoundManager.PlayMusic("map_bg");

		Constant.LogAnalytics("Saga", "current level", "map " + current_level, 0);
		Constant.LogUserProperty("Current_level", current_level.ToString());
		rubyTxt.text = CoinManager.GetInstance().Gem.ToString();


		if (firstIndex == 1) {
			OnHeroRoomClick();
		}
		else if (firstIndex == 2) {
			OnUpgradeRoomClick();
		}
		else if (firstIndex == 3) {
			OnShopItemClick();
		}

		firstIndex = 0;

		goldBoxCount = Constant.GetIntPref("goldbox", 0);
	}

	float minY = -480;
	float maxY;

	void Start() {
		minY = transform.localPosition.y;
		// Screen height scaled to a 1280-wide reference: a 1080x1920 screen gives 1920*1280/1080 =
		// 2275 in integer division.
		int actualHeight = (Screen.height) * 1280 / Screen.width;
		// For a 1280x720 screen with minY -480, maxY = 960 - 720 - 480 = -240, so the map can move
		// 240 units.
		maxY = 960 - actualHeight + minY;
	}

	// Update is called once per frame
	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (popup == null) {
				OnBack();
			}
			else {
				popup.SetActive(false);
				popup = null;
			}
		}
	}

	void OnEnable() {
		EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
	}

	void EasyTouch_On_TouchDown(Gesture gesture) {
		// When the whole map fits on screen, maxY is not above minY and dragging does nothing.
		if (popup == null && maxY > minY) {
			float newPos = transform.localPosition.y + gesture.deltaPosition.y;
			newPos = Mathf.Max(minY, newPos);
			newPos = Mathf.Min(maxY, newPos);
			// Only y is kept; the local x and z become zero.
			transform.localPosition = Vector3.up * newPos;
			// Keeps the level list aligned with the map.
			listLevel.localPosition = transform.localPosition;
		}
	}

	void OnDisable() {
		EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
	}

	void OnDestroy() {
		EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
	}

	public void OnBack() {
		Application.LoadLevel("Menu");
	}

	public void OnHeroRoomClick() {
		heroRoom.Active();
		SoundManager.PlaySound("touch");
	}

	public void OnUpgradeRoomClick() {
		upgradeRoom.Active();
		SoundManager.PlaySound("touch");
	}

	public void OnShopItemClick() {
		shopItem.Active();
		SoundManager.PlaySound("touch");
	}

	public void OnWikiRoomClick() {
		wikiRoom.Active();
		SoundManager.PlaySound("touch");
	}

	int goldBoxCount;
}
