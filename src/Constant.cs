/*
 * Holds the game's shared enums and every saved value, each kept in PlayerPrefs under a key made
 * of a prefix plus a level number or enum name. A default is returned when the key is absent, and
 * booleans are stored as 1 or 0. It also has small battle helpers: a random chance test,
 * flattening to z 0 and picking a ground target. Thin wrappers send events and user properties to
 * Firebase Analytics.
 */
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;

/// <summary>
/// Shared enums and the saved progress, kept in PlayerPrefs.
/// </summary>
public static class Constant
{
    public enum EFFECTS { POISON, DOUBLE_HIT, ARMOR_DESTROY, BURN, FREEZE, BLEED, DAMAGE_UP, SHIELD }

    public enum TOWER_TYPE { ARCHER, CANON, BARRACK, LASER, REFORCEMENT, ROCKET, BASE }

    public enum TOWER_SKILL { ARMOR, HAMMER, LASER }

    #region prefs
    public static int GetIntPref(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetIntPref(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static bool GetBoolPref(string key, bool defaultValue)
    {
        // Only a stored 1 reads as true. A missing key returns the default, mapped to 1 or 0.
        return GetIntPref(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBoolPref(string key, bool value)
    {
        SetIntPref(key, value ? 1 : 0);
    }

    public static string GetStringPref(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetStringPref(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
    #endregion

    #region progress
    /// <summary>
    /// 1 normal, 2 impossible.
    /// </summary>
    public static int GetGameMode()
    {
        return GetIntPref("game_mode", 1);
    }

    public static int SwitchGameMode()
    {
        // Any stored mode other than 1 switches to 1. Returns the mode just saved.
        int mode = GetGameMode() == 1 ? 2 : 1;
        SetIntPref("game_mode", mode);
        return mode;
    }

    public static int GetCurrentLevel()
    {
        return GetIntPref("current_level", 1);
    }

    public static void SetCurrentLevel(int level)
    {
        SetIntPref("current_level", level);
    }

    public static int GetCurrentMapLevel()
    {
        // map_level defaults to 0, while current_level defaults to 1.
        return GetIntPref("map_level", 0);
    }

    public static void SetCurrentMapLevel(int level)
    {
        SetIntPref("map_level", level);
    }

    public static int GetLevelStars(int level)
    {
        return GetIntPref("stars_" + level, 0);
    }

    public static void SetlevelStars(int level, int stars)
    {
        // Keeps the best result: saving 2 stars over a stored 3 leaves 3.
        SetIntPref("stars_" + level, Mathf.Max(stars, GetLevelStars(level)));
    }

    public static bool IsDoneLevel(int level)
    {
        return GetBoolPref("done_" + level, false);
    }

    public static void SetDoneLevel(int level)
    {
        SetBoolPref("done_" + level, true);
    }

    /// <summary>
    /// The game mode the level was last won in.
    /// </summary>
    public static int GetDoneGameMode(int level)
    {
        return GetIntPref("done_mode_" + level, 1);
    }

    public static void SetDoneGameMode(int level)
    {
        // Stores the mode that is current at call time.
        SetIntPref("done_mode_" + level, GetGameMode());
    }

    public static int GetUpgradeLevel(TOWER_TYPE type)
    {
        // The key uses the enum name, for example upgrade_CANON.
        return GetIntPref("upgrade_" + type, 0);
    }

    public static void SetUpgradeLevel(TOWER_TYPE type, int level)
    {
        SetIntPref("upgrade_" + type, level);
    }

    public static int GetShopItemCount(ShopItem.ITEM_TYPE type)
    {
        return GetIntPref("item_" + type, 0);
    }

    public static void SetShopItemCount(ShopItem.ITEM_TYPE type, int count)
    {
        SetIntPref("item_" + type, count);
    }

    public static bool IsNewEnemy(EnemyData.ENEMY_TYPE type)
    {
        // An enemy counts as new until SetDoneEnemy stores true for it.
        return !GetBoolPref("enemy_" + type, false);
    }

    public static void SetDoneEnemy(EnemyData.ENEMY_TYPE type)
    {
        SetBoolPref("enemy_" + type, true);
    }
    #endregion

    #region heroes
    public static int GetSelectedHero()
    {
        return GetIntPref("selected_hero", 0);
    }

    public static void SetSelectedHero(int index)
    {
        SetIntPref("selected_hero", index);
    }

    public static bool IsUnlockHero(HeroData.HERO_TYPE type)
    {
        // NOVA and PODI start locked; every other hero starts unlocked unless a saved value says
        // otherwise.
        bool locked = type == HeroData.HERO_TYPE.NOVA || type == HeroData.HERO_TYPE.PODI;
        return GetBoolPref("unlock_" + type, !locked);
    }

    public static void UnlockHero(HeroData.HERO_TYPE type)
    {
        SetBoolPref("unlock_" + type, true);
    }

    public static int GetHeroLevel(HeroData.HERO_TYPE type)
    {
        return GetIntPref("hero_level_" + type, 1);
    }

    public static void SetHeroLevel(HeroData.HERO_TYPE type, int level)
    {
        SetIntPref("hero_level_" + type, level);
    }

    public static int GetHeroExp(HeroData.HERO_TYPE type)
    {
        return GetIntPref("hero_exp_" + type, 0);
    }

    public static void SetHeroExp(HeroData.HERO_TYPE type, int exp)
    {
        SetIntPref("hero_exp_" + type, exp);
    }

    /// <summary>
    /// Exp needed to go from this level to the next.
    /// </summary>
    public static int GetNextExperianceLevel(int level)
    {
        // For example, level 3 needs 300 exp.
        return 100 * level;
    }
    #endregion

    #region battle
    public static bool HasChance(float p)
    {
        // Random.value lies in [0, 1] inclusive. p of 0 is never true, and p of 1 fails only when
        // Random.value returns exactly 1.
        return Random.value < p;
    }

    /// <summary>
    /// Keeps a position on the flat 2D map (z = 0).
    /// </summary>
    public static Vector3 MapPosition(Vector3 pos)
    {
        return new Vector3(pos.x, pos.y, 0);
    }

    /// <summary>
    /// The live enemy not swimming that is furthest along its path, or null.
    /// </summary>
    public static EnemyBase FindNearestEnemyGround(List<EnemyBase> list)
    {
        EnemyBase result = null;
        for (int i = 0; i < list.Count; i++)
        {
            EnemyBase e = list[i];
            // Furthest means the highest path CurrentIndex. Ties keep the earlier enemy, since
            // only a strictly greater index replaces it. An empty list, or one with no live
            // non-swimming enemy, returns null.
            if (!e.IsDeath() && e.State != EnemyBase.STATE.SWIM && (result == null || e.path.CurrentIndex > result.path.CurrentIndex))
            {
                result = e;
            }
        }
        return result;
    }
    #endregion

    #region analytics
    public static void LogAnalytics(string category, string action, string label, long value = 0)
    {
        // Sends one event named by category, with action, label and value as parameters.
        FirebaseAnalytics.LogEvent(category, new Parameter[] { new Parameter("action", action), new Parameter("label", label), new Parameter("value", value) });
    }

    public static void LogFirebaseEvent(string name, params Parameter[] parameters)
    {
        FirebaseAnalytics.LogEvent(name, parameters);
    }

    public static void LogUserProperty(string name, string value)
    {
        FirebaseAnalytics.SetUserProperty(name, value);
    }
    #endregion
}
