/*
 * Drives the hero-selection buttons. Two static fields shared by every ButtonHero track the
 * visible highlight and tick, so only one of each stays on. At Start, the button matching the
 * stored hero selects itself and takes the tick, and the others hide both. Select hands the choice
 * to HeroRoomInfo and logs it; the lock image mirrors Constant's unlock state.
 */
using UnityEngine;

public class ButtonHero : MonoBehaviour
{
    /// <summary>
    /// Static, so these are shared across every ButtonHero rather than held per button.
    /// </summary>
    public static GameObject selectedImg;
    public static GameObject tickImg;
    public GameObject selected;
    public GameObject tick;
    public GameObject lockImg;

    public HeroData.HERO_TYPE heroType;

    void Start()
    {
        if (Constant.GetSelectedHero() == (int)heroType)
        {
            Select();
            if (tickImg != null)
            {
                tickImg.SetActive(false);
            }
            // The tick marks the stored hero only; OnClick moves the highlight but never the tick.
            tick.SetActive(true);
            tickImg = tick;
        }else
        {
            tick.SetActive(false);
            selected.SetActive(false);
        }

        bool isUnlock = Constant.IsUnlockHero(heroType);
        lockImg.SetActive(!isUnlock);
    }

    void Select()
    {
        // Clicking the hero that is already highlighted skips both the HeroRoomInfo refresh and
        // the analytics log.
        if (selectedImg != selected)
        {
            if (selectedImg != null)
            {
                selectedImg.SetActive(false);
            }
            selectedImg = selected;
            selectedImg.SetActive(true);
            HeroRoomInfo.instance.Init(heroType, this);
            Constant.LogAnalytics("Hero Room", "select", heroType.ToString(), 0L);
        }
    }

    public void OnClick()
    {
        Select();
        SoundManager.PlaySound("touch");
    }

    public void Unlock()
    {
        lockImg.SetActive(false);
    }
}
