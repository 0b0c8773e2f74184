using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hero room detail panel for the hero of the last clicked ButtonHero.
/// </summary>
public class HeroRoomInfo : MonoBehaviour
{
    public static HeroRoomInfo instance;
    public Text txtName;
    public Text txtDes;
    public Text txtLevel;
    public Text txtDamage;
    public Text txtHealth;
    public Text txtArmor;

    HeroData.HERO_TYPE heroType;
    ButtonHero button;

    // Awake, so the instance exists before any ButtonHero.Start calls Init.
    void Awake()
    {
        instance = this;
    }

    public void Init(HeroData.HERO_TYPE pType, ButtonHero pButton)
    {
        heroType = pType;
        button = pButton;
        int level = Constant.GetHeroLevel(heroType);
        HeroData data = GameData.GetInstance().heroDic[heroType.ToString()];
        txtName.text = CustomLocalization.Get(heroType + "_name");
        txtDes.text = CustomLocalization.Get(heroType + "_des");
        txtLevel.text = level.ToString();
        txtDamage.text = data.GetDamage(level).ToString();
        txtHealth.text = data.GetHealth(level).ToString();
        txtArmor.text = data.GetArmor(level).ToString();
    }

    /// <summary>
    /// Saves the shown hero as the selected one and moves the single tick to its button; locked
    /// heroes cannot be chosen.
    /// </summary>
    public void OnChoose()
    {
        if (Constant.IsUnlockHero(heroType))
        {
            Constant.SetSelectedHero((int)heroType);
            if (ButtonHero.tickImg != null)
            {
                ButtonHero.tickImg.SetActive(false);
            }
            button.tick.SetActive(true);
            ButtonHero.tickImg = button.tick;
            SoundManager.PlaySound("touch");
        }
    }
}
