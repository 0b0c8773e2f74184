/*
 * Runs one level as a singleton. In Awake it resets the time scale and the shared body list, reads
 * the tower upgrade levels, and starts delivering the selected hero. During play it moves the
 * camera vertically on touch drags within a clamped range, sends taps to slot objects, handles
 * pause and double speed, and counts down hearts, which decide game over and the star rating. It
 * also tracks the one selected UI object and shows the victory, intro or new-enemy UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using Firebase.Analytics;

public class GameManager : MonoBehaviour
{

    public Transform canvasUI;
    GameObject selectedUI;
	/// <summary>
	/// Assigned in Awake, so other scripts can use it only after this component has woken.
	/// </summary>
	public static GameManager instance;
    public MapIndicator[] listIndicator;

    public int heart;
    public Text txtHeart;
    public Text txtWave;

    public GameObject speedUp;
    public GameObject speedDown;
    public GameObject gameOver;
    public GameObject victory;
    public Animator btStart;
    public HeroInfo[] heroInfos;

    public GameObject[] intros;
    public NewEnemyButton newEnemybutton;
    public PopupNewEnemy newEnemyPopup;
    public GameObject notiSpeedup;

    List<HeroUnit> listHeroes;
    public List<HeroUnit> ListHeroes { get { return listHeroes; } }
    [System.NonSerialized]
    public int gameMode;

    [System.NonSerialized]
    public int archerLevel;
    [System.NonSerialized]
    public int canonLevel;
    [System.NonSerialized]
    public int barrackLevel;
    [System.NonSerialized]
    public int laserLevel;
    [System.NonSerialized]
    public int reforcementLevel;
	[System.NonSerialized]
	public int rocketLevel;
	[System.NonSerialized]
	public HeroUnit mainHero;
    public GameObject ship;
    [System.NonSerialized]
    public int rocketCount;
    [System.NonSerialized]
    public int reforcementCount;
    // Use this for initialization
    void Awake()
    {
        // The level always starts at normal speed, whatever a previous pause, game over or
        // speed-up left the time scale at.
        Time.timeScale = 1f;
        instance = this;
        // The static body list is recreated so that a new level does not keep bodies from the
        // previous one.
        UnitBody.listBody = new List<UnitBody>();
        listHeroes = new List<HeroUnit>();
        
        archerLevel = Constant.GetUpgradeLevel(Constant.TOWER_TYPE.ARCHER);
        canonLevel = Constant.GetUpgradeLevel(Constant.TOWER_TYPE.CANON);
        barrackLevel = Constant.GetUpgradeLevel(Constant.TOWER_TYPE.BARRACK);
        laserLevel = Constant.GetUpgradeLevel(Constant.TOWER_TYPE.LASER);
        reforcementLevel = Constant.GetUpgradeLevel(Constant.TOWER_TYPE.REFORCEMENT);
		rocketLevel = Constant.GetUpgradeLevel(Constant.TOWER_TYPE.ROCKET);
        // Map1 skips automatic delivery; the public SpawnHero() can start it later.
        if (Application.loadedLevelName != "Map1")
        {
            StartCoroutine(DeployHero());
        }
        SoundManager.PlayMusic("bg");
        gameMode = Constant.GetGameMode();
        // A positive star count means the level was cleared before. That is logged as a replay
        // here, and SpeedUp requires it.
        lastStar = Constant.GetLevelStars(LevelInfo.selectedLevel);
        if (lastStar > 0)
        {
            Constant.LogAnalytics(Application.loadedLevelName, "replay", string.Empty, 0);
        }
    }
	/// <summary>
	/// The world height of the playable map. Start derives the camera clamp from it.
	/// </summary>
	const float HeightMax = 9.6f;
    int heartMax;
	float yMax, yMin;
	Camera mainCam;

    int lastStar;
    public void SpawnHero()
    {
        int heroIndex = Constant.GetSelectedHero();
        if (heroIndex >= 0)
            StartCoroutine(DeployHero());
    }

	/// <summary>
	/// Waits 1 s, then creates the hero off-screen at (-1000, -1000). With a ship, the ship is
	/// shown above the HeroPoint object, and 2.1 s later the hero is initialised and placed; the
	/// ship hides about 5.5 s after that. Without a ship, a delivery effect plays and the hero is
	/// placed after 0.25 s. If no object is tagged HeroPoint, the hero stays where it was spawned.
	/// </summary>
	IEnumerator DeployHero() {
        int heroIndex = Constant.GetSelectedHero();
        if (heroIndex < 0) yield break;
        SoundManager.PlaySound("airplane");
        yield return new WaitForSeconds(1f);
        GameObject heroPoint = GameObject.FindWithTag("HeroPoint");
        SpawnHero(new Vector3(-1000, -1000, 0));

        if(heroPoint != null)
        {
            if (ship != null)
            {
                // Detaching the ship lets the world position set on the next line take effect
                // regardless of its former parent.
                ship.transform.parent = null;
                ship.transform.position = heroPoint.transform.position + new Vector3(0.15f, 1.2f, 0);
                ship.SetActive(true);
                yield return new WaitForSeconds(2.1f);
                mainHero.Init();
                mainHero.IsInit = true;
                heroInfos[0].Init(mainHero);
                mainHero.transform.position = heroPoint.transform.position + new Vector3(0.75f, 0.65f, 0);
                mainHero.targetPoint.position = heroPoint.transform.position;
                yield return new WaitForSeconds(1.5f);
                SoundManager.PlaySound("airplane");
                yield return new WaitForSeconds(4);
                ship.SetActive(false);
            }
            else
            {
                MyPool.SpawnObj("Effects", "ShipDeliver", heroPoint.transform.position, Quaternion.Euler(Vector3.forward * 90));
                yield return new WaitForSeconds(0.25f);
                // Without a ship the hero spawned off-screen is moved to the hero point.
                mainHero.transform.position = heroPoint.transform.position + new Vector3(0.75f, 0.65f, 0);
                mainHero.targetPoint.position = heroPoint.transform.position;
                mainHero.Init();
                heroInfos[0].Init(mainHero);
            }
        }
	}

	/// <summary>
	/// Casts the saved hero index to HERO_TYPE and loads the prefab from Resources at "Heroes/"
	/// plus the type name. The hero is placed at the offset (0.75, 0.65) from pos, and its target
	/// point is set to pos itself.
	/// </summary>
	void SpawnHero(Vector3 pos) {
		int heroIndex = Constant.GetSelectedHero ();
		if(heroIndex >= 0) {
			HeroData.HERO_TYPE type = (HeroData.HERO_TYPE)heroIndex;
			GameObject hero = Instantiate(Resources.Load ("Heroes/" + type), pos + new Vector3(0.75f, 0.65f, 0), Quaternion.identity) as GameObject;
			mainHero = hero.GetComponent<HeroUnit>();
			mainHero.targetPoint.position = pos;
            Constant.LogFirebaseEvent(Application.loadedLevelName, new Parameter("Hero", type.ToString()));
		}
	}
    // Use this for initialization
    void Start()
    {
        mainCam = Camera.main;
        // Camera y is clamped to ±yMax. For example, with orthographicSize 3.2, yMax = 4.8 - 3.2 =
        // 1.6.
        yMax = HeightMax / 2f - mainCam.orthographicSize;
		txtHeart.text = heart.ToString ();
        // The starting heart count, set in the Inspector, is kept as the maximum that GetStars
        // compares against.
        heartMax = heart;
        
    }

    void OnEnable()
    {
        // These handlers are removed again in both OnDisable and OnDestroy.
        EasyTouch.On_SimpleTap += EasyTouch_On_SimpleTap;
        EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
    }

    [System.NonSerialized]
    public bool canDragcam = true;
    void EasyTouch_On_TouchDown(Gesture gesture)
    {
        if (!canDragcam) return;
        // The drag delta is divided by 100 to scale it to world units, and it is subtracted, so
        // the map follows the finger. The camera keeps x = 0 and z = -10.
        float y = mainCam.transform.position.y - gesture.deltaPosition.y / 100;
        y = Mathf.Min(yMax, y);
        y = Mathf.Max(-yMax, y);
        mainCam.transform.position = y * Vector3.up + Vector3.forward * (-10f);
    }

    void OnDisable()
    {
        EasyTouch.On_SimpleTap -= EasyTouch_On_SimpleTap;
        EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
    }

    void OnDestroy()
    {
        EasyTouch.On_SimpleTap -= EasyTouch_On_SimpleTap;
        EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
    }

    void EasyTouch_On_SimpleTap(Gesture gesture)
    {
        if (gesture.pickedObject != null)
        {
            SlotController slot = gesture.pickedObject.GetComponent<SlotController>();
            if (slot != null)
            {
                slot.OnClick();
            }
        }
    }

    /// <summary>
    /// Remembers the speed from before a pause, so unpausing during double speed returns to 2 and
    /// not to 1.
    /// </summary>
    float pauseTimeScale = 1;
    public void OnPause(bool pause)
    {
        if (pause)
        {
            pauseTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = pauseTimeScale;
        }
        SoundManager.PlaySound("touch");
    }

    public void SpeedUp()
    {
        // Double speed is offered only on levels that were already starred; otherwise a notice is
        // shown.
        if (lastStar <= 0)
        {
            notiSpeedup.SetActive(true);
            return;
        }
        speedDown.SetActive(true);
        speedUp.SetActive(false);
        Time.timeScale = 2;
        SoundManager.PlaySound("touch");
    }

    public void SpeedDown()
    {
        speedDown.SetActive(false);
        speedUp.SetActive(true);
		Time.timeScale = 1f;
        SoundManager.PlaySound("touch");
    }

    public void OnChangeWave()
    {
        txtWave.text = WaveManager.Instance.CurrentWave + "/" + WaveManager.Instance.WaveMax;
    }

    public void DecreaseHeart(int value)
    {
        heart -= value;
        // Hearts are clamped at 0 before being shown, and the game-over panel is activated.
        if(heart <= 0)
        {
            heart = 0;
            OnGameOver();
        }
        txtHeart.text = heart.ToString();
    }

	public void OnGameOver() {
        gameOver.SetActive (true);
        
	}

    /// <summary>
    /// Counts hearts lost. With heartMax 20, losing 0–2 gives 3 stars, losing 3–9 gives 2 (9 &lt;
    /// 20/2), and losing 10 or more gives 1. Integer division applies: with heartMax 5 the halfway
    /// mark is 2, so losing 3 gives 1 star.
    /// </summary>
    public int GetStars()
    {
        int stars = heartMax - heart;
        if (stars <= 2)
        {
            return 3;
        }
        if (stars < heartMax / 2)
        {
            return 2;
        }
        return 1;
    }

	public void OnVictory() {
        // Victory is shown after a 2 s delay, and ShowVictory checks the hearts again, so losing
        // the last heart in that window suppresses it.
        Invoke("ShowVictory", 2f);
	}

    void ShowVictory()
    {
        if (heart > 0)
        {
            // Map1 and Map6 show the first intro object instead of the victory panel.
            if (Application.loadedLevelName == "Map1" || Application.loadedLevelName == "Map6")
            {
                intros[0].SetActive(true);
            }
            else victory.SetActive(true);
        }
    }

    /// <summary>
    /// Sends "Deselect" to the previous selection only if it differs from the new object and is
    /// active. SetSelectedObj replaces the selection without sending any message.
    /// </summary>
    public void ChangeSelectedUI(GameObject obj) {
        if (selectedUI != null && selectedUI != obj && selectedUI.activeInHierarchy)
        {
            selectedUI.SendMessage("Deselect");
        }
        selectedUI = obj;
    }

    public GameObject GetSelectedUI()
    {
        return selectedUI;
    }

    public void SetSelectedObj(GameObject obj) {
        selectedUI = obj;
    }

    public void ShowNewEnemy(EnemyData.ENEMY_TYPE aType)
    {
        // Clones the template button under its own parent, so each new enemy type gets its own
        // active button.
        NewEnemyButton obj = Instantiate(newEnemybutton, newEnemybutton.transform.parent);
        obj.gameObject.SetActive(true);
        obj.Init(aType);
    }
}
