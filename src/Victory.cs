/*
 * Runs the victory screen. Start saves the result (stars, cleared mode and the next unlocked
 * level), unlocks a hero after two particular maps, logs analytics and starts DrawStar. DrawStar
 * reveals the earned stars, then Update counts gems, exp and kills up and shows the buttons when
 * done. X2Gem plays a reward video whose completion grants the gems again, and OnRestart and
 * OnContinue reload the level or return to map selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Victory : MonoBehaviour {
	public GameObject[] stars;
	public Animator anim;
	public GameObject content;
	public GameObject board;
	public Text txtGems;
	public Text txtKill;
	public Text txtExp;
	public Text txtHero;
	public Image icon;

	float countGem;
	float countKill;
	float countExp;
	bool canCount;
	public GameObject bts;
    public GameObject btX2Gem; // use when watch res video to double gem.

	// Use this for initialization
	void Start () {
        // Time scale is set to 1 so the WaitForSeconds delays in DrawStar run at normal speed.
        Time.timeScale = 1;
        int star = GameManager.instance.GetStars ();
		anim.Play ("play", 0, 0);
		txtGems.text = "0";
		// Without a deployed hero its name, icon, log and totals are skipped.
		if (GameManager.instance.mainHero != null) {
			txtHero.text = GameManager.instance.mainHero.heroType.ToString();
			icon.sprite = GameManager.instance.mainHero.icon;
		}
		txtExp.text = "Exp: 0";
		txtKill.text = "Kill: 0";
		StartCoroutine (DrawStar (star));
		Constant.SetDoneGameMode (LevelInfo.selectedLevel);
		Constant.SetlevelStars (LevelInfo.selectedLevel, star);
		// The next level unlocks only when the level just won is the latest unlocked one, so
		// replaying an earlier level does not advance progress.
		if (Constant.GetCurrentLevel () == LevelInfo.selectedLevel) {
			Constant.SetCurrentLevel (LevelInfo.selectedLevel + 1);
		}
		if (GameManager.instance.mainHero != null)
			Constant.LogAnalytics (Application.loadedLevelName, "victory", GameManager.instance.mainHero.heroType + " lv" + GameManager.instance.mainHero.Level);
		Constant.LogAnalytics (Application.loadedLevelName, "victory", "star: " + star);
		Constant.LogAnalytics (Application.loadedLevelName, "victory", "health: " + GameManager.instance.heart);
		Constant.LogAnalytics (Application.loadedLevelName, "victory", "gem: " + CoinManager.instance.GemGame);
		Constant.LogAnalytics (Application.loadedLevelName, "victory", "call rocket: " + GameManager.instance.rocketCount);
		Constant.LogAnalytics (Application.loadedLevelName, "victory", "call reforcement: " + GameManager.instance.reforcementCount);
        Firebase.Analytics.Parameter[] FParameters = {
            new Firebase.Analytics.Parameter("Status", "victory"),
            new Firebase.Analytics.Parameter("Stars", star),
        };
        Constant.LogFirebaseEvent(Application.loadedLevelName, FParameters);

        // Winning Map6 unlocks NOVA and winning Map11 unlocks PODI, each only if not already
        // unlocked.
        if (Application.loadedLevelName == "Map6") {
			if (!Constant.IsUnlockHero (HeroData.HERO_TYPE.NOVA)) {
				Constant.UnlockHero (HeroData.HERO_TYPE.NOVA);
            }               
        } else if (Application.loadedLevelName == "Map11") {
			if (!Constant.IsUnlockHero (HeroData.HERO_TYPE.PODI)) {
				Constant.UnlockHero (HeroData.HERO_TYPE.PODI);
            }               
        }
        // The double-gem button is shown only if an ad is ready at the moment of victory.
        if (AdManager.IsReady())
            btX2Gem.SetActive(true);
        else
            btX2Gem.SetActive(false);
        SoundManager.PlaySound ("Victory");
		SoundManager.StopSound ("bg");
	}

    public void X2Gem() {
        btX2Gem.SetActive(false);
       
        AdManager.ShowRewardVideo(OnCompleteAds, null);


    }

    void OnCompleteAds() {
        // Grants the level's gem amount a second time.
        CoinManager.instance.AddGem(CoinManager.instance.GemGame);
        // The count-up jumps to its end, which shows the doubled total and the buttons.
        countGem = CoinManager.instance.GemGame;
        txtGems.text = CoinManager.instance.GemGame.ToString();
    }

	/// <summary>
	/// Waits 1.5 seconds, shows every star slot, then lights the earned stars 0.2 seconds apart
	/// with a sound (3 stars take 0.6 seconds). It then plays the second animation and enables
	/// counting half a second later.
	/// </summary>
	IEnumerator DrawStar(int star){
		yield return new WaitForSeconds (1.5f);
		for (int i = 0; i < stars.Length; i++) {
			stars [i].transform.parent.gameObject.SetActive (true);
		}
		for (int i = 0; i < star; i++) {
			stars [i].SetActive (true);
			SoundManager.PlaySound ("shoot3");
			yield return new WaitForSeconds (0.2f);
		}
		anim.Play ("play1", 0, 0);
		yield return new WaitForSeconds (0.5f);
		canCount = true;
	}
	void Update(){
		if (canCount) {
			// Each counter grows by half its total per second, so it finishes in about two
			// seconds; gems set the end, where exp and kill show the hero's totals.
			if (countGem < CoinManager.instance.GemGame) {
				countGem += (CoinManager.instance.GemGame / 2f * Time.unscaledDeltaTime);
				if (GameManager.instance.mainHero != null && countExp < GameManager.instance.mainHero.ExpAcquire) {
					countExp += (GameManager.instance.mainHero.ExpAcquire / 2f * Time.unscaledDeltaTime);
				}
				if (GameManager.instance.mainHero != null && countKill < GameManager.instance.mainHero.Kill) {
					countKill += (GameManager.instance.mainHero.Kill / 2f * Time.unscaledDeltaTime);
				}
				txtGems.text = Mathf.Floor (countGem) + "";
				txtExp.text = "Exp: " + Mathf.Floor (countExp);
				txtKill.text = "Kill: " + Mathf.Floor (countKill);
			} else {
				// When the level gave no gems, this is reached on the first counting frame and exp
				// and kill jump straight to their totals. Otherwise it replaces floored or
				// overshooting counts with exact values and shows the buttons.
				canCount = false;
				txtGems.text = CoinManager.instance.GemGame + "";
				if (GameManager.instance.mainHero != null) {
					txtExp.text = "Exp: " + GameManager.instance.mainHero.ExpAcquire;
					txtKill.text = "Kill: " + GameManager.instance.mainHero.Kill;
				}
				bts.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Both exits restore normal time scale before loading.
	/// </summary>
	public void OnRestart () {
        Time.timeScale = 1;
        Application.LoadLevel (Application.loadedLevelName);
	}
	public void OnContinue () {
        Time.timeScale = 1;
        Application.LoadLevel ("MapSelect");
    }
}
