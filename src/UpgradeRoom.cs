/*
 * Runs the tower upgrade screen. Points equal the sum of stars over levels 1 to 19, and the six
 * tower upgrade levels are cached from Constant on Awake. SetUpgradeLevel updates the cache, saves
 * through Constant and raises On_ChangeLevel, while ResetPoint restores the points and puts every
 * tower back to level 0. Active and OnBack set and clear this object as MapController's open
 * popup, which Deactive checks before hiding.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeRoom : MonoBehaviour {
	public static UpgradeRoom instance;
	public delegate void OnChangeLevel (Constant.TOWER_TYPE pTypes, int level);
	public event OnChangeLevel On_ChangeLevel;
    public Text starTxt;
	public Text txtPoint;
	public Transform select;
	public InfoUpgrade infoUpgrade;
	public Animator anim;
	/// <summary>
	/// Mirrors Points for code without an instance reference; only the Points setter writes it.
	/// </summary>
	public static int current_points;
	public Text mapPoints;
    public System.Action On_Reset;

    int archerLevel;
	int canonLevel;
	int barrackLevel;
	int laserLevel;
	int reforcementLevel;
	int rocketLevel;

	int points;
	public int Points {
		get {
			return points;
		}
		set {
			points = value;
			txtPoint.text = "" + points;
			mapPoints.text = "" + points;
			// The map badge is shown only while points remain.
			mapPoints.transform.parent.gameObject.SetActive (points>0);
			current_points = points;
		}
	}

	void Awake(){
		instance = this;
		int starCount = 0;
		// Stars of levels 1 through 19 are summed and shown against 90, padded to two digits, e.g.
		// 7 stars gives "07/90".
		for (int i = 1; i < 20; i++) {
			starCount += Constant.GetLevelStars (i);
		}
        starTxt.text = starCount.ToString("00") + "/90";
		Constant.LogUserProperty ("Current_star", starCount + "");
		// Points start at the full star total; nothing in this class subtracts upgrade costs from
		// them.
		Points = starCount;
		archerLevel = Constant.GetUpgradeLevel (Constant.TOWER_TYPE.ARCHER);
		canonLevel = Constant.GetUpgradeLevel (Constant.TOWER_TYPE.CANON);
		barrackLevel = Constant.GetUpgradeLevel (Constant.TOWER_TYPE.BARRACK);
		laserLevel = Constant.GetUpgradeLevel (Constant.TOWER_TYPE.LASER);
		reforcementLevel = Constant.GetUpgradeLevel (Constant.TOWER_TYPE.REFORCEMENT);
		rocketLevel = Constant.GetUpgradeLevel (Constant.TOWER_TYPE.ROCKET);
		Constant.LogAnalytics ("Upgrade Room", "information", "current_gun_level" + archerLevel);
		Constant.LogAnalytics ("Upgrade Room", "information", "current_cannon_level" + canonLevel);
		Constant.LogAnalytics ("Upgrade Room", "information", "current_barrack_level" + barrackLevel);
		Constant.LogAnalytics ("Upgrade Room", "information", "current_laser_level" + laserLevel);
		Constant.LogAnalytics ("Upgrade Room", "information", "current_reforcement_level" + reforcementLevel);
		Constant.LogAnalytics ("Upgrade Room", "information", "current_rocket_level" + rocketLevel);
		// Runs Awake's setup while active, then hides itself after 0.5s unless it is the open popup.
		Invoke ("Deactive", 0.5f);
	}

	void Deactive () {
		if (MapController.instance.popup != gameObject)
			gameObject.SetActive (false);
	}

	public int GetUpgradeLevel(Constant.TOWER_TYPE pType){
		switch (pType) {
		case Constant.TOWER_TYPE.ARCHER:
                return archerLevel;
		case Constant.TOWER_TYPE.CANON:
            return canonLevel;
		case Constant.TOWER_TYPE.BARRACK:
            return barrackLevel;
		case Constant.TOWER_TYPE.LASER:
            return laserLevel;
		case Constant.TOWER_TYPE.REFORCEMENT:
            return reforcementLevel;
		case Constant.TOWER_TYPE.ROCKET:
            return rocketLevel;
		}
		// A type outside the six handled ones reports level 0.
		return 0;
	}

	public void SetUpgradeLevel(Constant.TOWER_TYPE pType, int level){
		switch (pType) {
		case Constant.TOWER_TYPE.ARCHER:
			archerLevel = level;
			break;
		case Constant.TOWER_TYPE.CANON:
			canonLevel = level;
			break;
		case Constant.TOWER_TYPE.BARRACK:
			barrackLevel = level;
			break;
		case Constant.TOWER_TYPE.LASER:
			laserLevel = level;
			break;
		case Constant.TOWER_TYPE.REFORCEMENT:
			reforcementLevel = level;
			break;
		case Constant.TOWER_TYPE.ROCKET:
			rocketLevel = level;
			break;
		}
		// The cached field and the saved level change together, and listeners are notified after
		// both.
		Constant.SetUpgradeLevel (pType, level);
		if (On_ChangeLevel != null) {
			On_ChangeLevel (pType, level);
		}
	}

	public void ResetPoint(){
		int starCount = 0;
		for (int i = 1; i < 20; i++) {
			starCount += Constant.GetLevelStars (i);
		}
        starTxt.text = starCount.ToString("00") + "/90";
        Points = starCount;
		// Each tower goes through SetUpgradeLevel so that level 0 is saved and On_ChangeLevel
		// fires once per tower, six times in all.
		archerLevel = 0;
        SetUpgradeLevel(Constant.TOWER_TYPE.ARCHER, archerLevel);
        canonLevel = 0;
        SetUpgradeLevel(Constant.TOWER_TYPE.CANON, canonLevel);
        barrackLevel = 0;
        SetUpgradeLevel(Constant.TOWER_TYPE.BARRACK, barrackLevel);
        laserLevel = 0;
        SetUpgradeLevel(Constant.TOWER_TYPE.LASER, laserLevel);
        reforcementLevel = 0;
        SetUpgradeLevel(Constant.TOWER_TYPE.REFORCEMENT, reforcementLevel);
        rocketLevel = 0;
        SetUpgradeLevel(Constant.TOWER_TYPE.ROCKET, rocketLevel);
        Constant.LogAnalytics ("Upgrade Room", "reset", "reset skill at map " + MapController.instance.current_level);
		SoundManager.PlaySound ("touch");
        // Invoked without a null check, so a listener must be attached before a reset.
        On_Reset();
    }

	public void Active(){
		MapController.instance.popup = gameObject;
		gameObject.SetActive (true);
		// The closed room is hidden and moved 3000 units up; opening brings it back to the center
		// and replays the open animation.
		transform.localPosition = Vector3.zero;
		anim.Play ("play", 0, 0);
		Constant.LogAnalytics ("Saga", "select", "upgrade room");
		SoundManager.PlaySound ("touch");
	}

	public void OnBack(){
		if (MapController.instance.popup == gameObject) {
			MapController.instance.popup = null;
		}
		gameObject.SetActive (false);
		transform.localPosition = Vector3.up * 3000;
		SoundManager.PlaySound ("touch");
	}
}
