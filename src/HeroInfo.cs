/*
 * A HUD panel for one hero that shows its icon, level, health and experience bars and a death
 * overlay, and toggles the hero's selection when clicked. Init binds the panel to a HeroUnit by
 * subscribing to its experience, level-up, health and deselect events.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroInfo : MonoBehaviour {

    public HeroUnit controller;
    public Image health;
    public Image exp;
    public Image icon;
    public Text level;

    bool isSelect;
    public void OnGainExp() {
        // The bar fill is the current experience divided by the amount needed for the next level.
        exp.fillAmount = ((float)controller.Exp)/(Constant.GetNextExperianceLevel(controller.Level));
    }

    public void OnLevelUp() {
        level.text = controller.Level.ToString();
        exp.fillAmount = ((float)controller.Exp) / (Constant.GetNextExperianceLevel(controller.Level));
        health.fillAmount =  ((float)controller.body.Health) / (controller.body.healthMax);
    }

    public GameObject selected;
    public Transform black;
    public void OnChangeHearth()
    {
        health.fillAmount = ((float)controller.body.Health) / (controller.body.healthMax);
    }

    public void Init(HeroUnit aHero)
    {
        gameObject.SetActive(true);
        controller = aHero;
        icon.sprite = controller.icon;
        OnLevelUp();
        controller.OnExpGain += OnGainExp;
        controller.OnLevelUp += OnLevelUp;
        controller.body.OnChangeHeart += OnChangeHearth;
        // The lambda subscribed here cannot be removed by reference later.
        controller.OnDeselect += () => Select(false);
    }

    void Update()
    {
        if(controller.State == HeroUnit.STATE.DEATH)
        {
            // The dark overlay shrinks as TimeDeath grows, for example TimeDeath 6 gives a y scale
            // of 1 - 6/15 = 0.6. At TimeDeath 15 the scale reaches 0.
            black.localScale = new Vector3(1, 1 - controller.TimeDeath / 15, 1);
        }
    }

    public void Select(bool value) {
        isSelect = value;
        selected.SetActive(isSelect);
    }

    /// <summary>
    /// Deselecting also clears GameManager's selected UI, so no other object stays marked as
    /// selected.
    /// </summary>
    public void OnClick() {
        Select(!isSelect);
        if (isSelect)
        {
            controller.Select();
        }
        else GameManager.instance.ChangeSelectedUI(null);
    }
}
