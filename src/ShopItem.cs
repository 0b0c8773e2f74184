using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Item shop room, opening like the hero room. Shows the item of the last clicked ButtonShopItem and buys it with gems.
/// </summary>
public class ShopItem : HeroRoom
{
    public enum ITEM_TYPE { HEALTH, OIL, BOOM, SHIELD, EXP, TOWER_BOOST, HEAL, RESET }

    public static ShopItem instance;
    public Text txtName;
    public Text txtDes;
    public Text txtPrice;
    public Image icon;

    ButtonShopItem selected;

    public ShopItem()
    {
        label = "shop item";
    }

    void Awake()
    {
        instance = this;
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
            MapController.instance.rubyTxt.text = coin.Gem.ToString();
            selected.OnBuy();
        }
    }
}
