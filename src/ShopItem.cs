using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Item shop room. Shows the item of the last clicked ButtonShopItem and buys it with gems.
/// </summary>
public class ShopItem : MonoBehaviour
{
    public enum ITEM_TYPE { HEALTH, OIL, BOOM, SHIELD, EXP, TOWER_BOOST, HEAL, RESET }

    public static ShopItem instance;
    public Animator anim;
    public Text txtName;
    public Text txtDes;
    public Text txtPrice;
    public Image icon;

    ButtonShopItem selected;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Kept active briefly at startup like the other rooms, then hidden after 0.5 s.
        Invoke("Hide", 0.5f);
    }

    void Hide()
    {
        if (MapController.instance.popup != gameObject)
            gameObject.SetActive(false);
    }

    public void Active()
    {
        MapController.instance.popup = gameObject;
        gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        anim.Play("play", 0, 0);
        Constant.LogAnalytics("Saga", "select", "shop item", 0);
        SoundManager.PlaySound("touch");
    }

    public void Deactive()
    {
        if (MapController.instance.popup == gameObject)
        {
            MapController.instance.popup = null;
        }
        gameObject.SetActive(false);
        transform.localPosition = Vector3.right * 3000;
        SoundManager.PlaySound("touch");
    }

    public void Init(ButtonShopItem button)
    {
        selected = button;
        txtName.text = CustomLocalization.Get(button.itemType + "_name");
        txtDes.text = CustomLocalization.Get(button.itemType + "_des");
        txtPrice.text = button.price.ToString();
        icon.sprite = button.icon.sprite;
    }

    /// <summary>
    /// Spends the selected item's price from the saved gems; with too few gems nothing happens.
    /// </summary>
    public void OnBuy()
    {
        CoinManager coin = CoinManager.GetInstance();
        if (coin.Gem >= selected.price)
        {
            coin.Gem -= selected.price;
            selected.OnBuy();
        }
    }
}
