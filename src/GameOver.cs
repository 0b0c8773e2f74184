/*
 * The game-over panel. On Start it freezes the game, shows the collected gems, logs analytics, and
 * picks a hint along with the action for its main button. The first matching condition wins,
 * checked in this order: upgrade points, too few earlier stars, item availability by game mode,
 * then an unfinished level. Each button acts only once, through isClickBt, restores the time scale
 * and loads a scene through LoadingController.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class GameOver : MonoBehaviour
{
    public Text txtGems;
    public Text guide;
    public Text buttonText;

    bool isClickBt;
    System.Action actionClick;
    void Start()
    {
        txtGems.text = "You collected: " + CoinManager.instance.GemGame + " gems.";
        // Play stops while the panel is open; every button sets the time scale back to 1 before
        // loading a scene.
        Time.timeScale = 0;
        Constant.LogAnalytics(Application.loadedLevelName, "gameover", "call rocket: " + GameManager.instance.rocketCount, 0);
        Constant.LogAnalytics(Application.loadedLevelName, "gameover", "call reforcement: " + GameManager.instance.reforcementCount, 0);
        Constant.LogAnalytics(Application.loadedLevelName, "gameover", "current wave: " + WaveManager.Instance.CurrentWave, 0);
        // The hero is logged only if one was deployed.
        if (GameManager.instance.mainHero != null)
            Constant.LogAnalytics(Application.loadedLevelName, "gameover", GameManager.instance.mainHero.heroType + " lv"+ GameManager.instance.mainHero.Level, 0);
        Constant.LogFirebaseEvent(Application.loadedLevelName, new Parameter("Status", "game_over"));

        // Sums the stars of all levels before the selected one; levels are numbered from 1.
        int totalStar = 0;
        for(int i = 1; i < LevelInfo.selectedLevel; i++)
        {
            totalStar += Constant.GetLevelStars(i);
        }
        if (UpgradeRoom.current_points >= 2)
        {
            guide.text = "*You may need to upgrade towers by using upgrade points.\nYour current points: " + UpgradeRoom.current_points;
            buttonText.text = "Upgrade towers";
            actionClick = UpgradeClick;
        }
        else if(totalStar < (LevelInfo.selectedLevel-1)*3 - 3)
        {
            // Compares the earlier stars with three per level minus 3. For selectedLevel 5 the
            // earlier levels allow 12 stars, so fewer than 9 shows this hint.
            guide.text = "*Your towers may not stronger enough.\nYou can get more upgrade points by achieve 3 stars";
        }
        else if(GameManager.instance.gameMode == 1 )
        {
            // In game mode 1 no later branch is tried, so if items are left no hint is set here.
            if (ButtonGameItem.instance.itemCount <= 0)
            {
                guide.text = "*Use items will help you blast monsters.";
                buttonText.text = "Item shop";
                actionClick = ItemShopClick;
            }
        }
        else if(ButtonGameItem.instance.itemCount <= 0)
        {
            guide.text = "*Use items will help you blast monsters.";
            buttonText.text = "Item shop";
            actionClick = ItemShopClick;
        }
        else if(!Constant.IsDoneLevel(LevelInfo.selectedLevel))
        {
            // Reached only if none of the earlier conditions matched.
            guide.text = "*You can change game mode in setting to reduce difficulty.";
        }
        SoundManager.PlaySound("GameOver");
        SoundManager.StopSound("bg");
    }

    /// <summary>
    /// The chosen action sets MapController.firstIndex: 3 for the item shop, 2 for upgrades, and 1
    /// when no action was set. MapSelect is then loaded.
    /// </summary>
    public void OnMoreHeroes()
    {
        if (!isClickBt)
        {
            if (actionClick != null)
                actionClick();
            else MoreHeroClick();

            Time.timeScale = 1f;
            LoadingController.instance.Close("MapSelect");
            // Blocks any second button press while the scene is loading.
            isClickBt = true;
            SoundManager.PlaySound("touch");
        }
    }

    void ItemShopClick()
    {
        MapController.firstIndex = 3;
    }

    void UpgradeClick()
    {
        MapController.firstIndex = 2;
    }

    void MoreHeroClick()
    {
        MapController.firstIndex = 1;
    }

    public void OnRestarts()
    {
        if (!isClickBt)
        {
            Time.timeScale = 1f;

            LoadingController.instance.Close(Application.loadedLevelName);
            Constant.LogAnalytics(Application.loadedLevelName, "gameover", "replay", 0);
            isClickBt = true;
            SoundManager.PlaySound("touch");
        }
    }

    public void OnQuit()
    {
        if (!isClickBt)
        {
            Time.timeScale = 1f;

            LoadingController.instance.Close("MapSelect");
            Constant.LogAnalytics(Application.loadedLevelName, "gameover", "quit", 0);
            isClickBt = true;
            SoundManager.PlaySound("touch");
        }
    }
}
