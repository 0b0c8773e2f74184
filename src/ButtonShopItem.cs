/*
 * Shows an item's price and stored count, hands itself to the shared ShopItem panel on click, and
 * saves a raised count on purchase; the RESET item registers with that panel at start.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonShopItem : MonoBehaviour {

    public ShopItem.ITEM_TYPE itemType;
    public Text txtPrice;
    public Text txtCount;
    public Image icon;

    public int price;
    public int count;

	// Use this for initialization
	void Start () {
        txtPrice.text = price.ToString();
        // The stored count replaces any value set in the inspector.
        count = Constant.GetShopItemCount(itemType);
        txtCount.text = "x" + count.ToString();

        if (itemType == ShopItem.ITEM_TYPE.RESET)
            ShopItem.instance.Init(this);
	}

    public void OnClick()
    {
        ShopItem.instance.Init(this);

        SoundManager.PlaySound("touch");
    }

    public void Reset()
    {
        count = Constant.GetShopItemCount(itemType);
        txtCount.text = "x" + count.ToString();
    }

    public void OnBuy()
    {
        count++;
        // Saving here lets later Start or Reset calls read back the new count.
        Constant.SetShopItemCount(itemType, count);
        txtCount.text = "x" + count.ToString();
        Constant.LogAnalytics("Shop", "purchase", itemType.ToString(), 0L);

        SoundManager.PlaySound("unlock");
    }
}
