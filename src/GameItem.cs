/*
 * A gameplay item button that shows how many of its shop item the player owns, turns dark when the
 * item can't be used, and hands its type and sprite to the shared ButtonGameItem when it is
 * clicked. Start and Init both read the count again from Constant.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameItem : MonoBehaviour
{

    public Text txtCount;
    public ShopItem.ITEM_TYPE type;
    int count;
    // Use this for initialization
    void Start()
    {
        // The count label is expected to be the first child of this object.
        txtCount = transform.GetChild(0).GetComponent<Text>();
        count = Constant.GetShopItemCount(type);
        txtCount.text = count.ToString();
    }

    /// <summary>
    /// Darkens the icon when no items remain, or when the same expTime/heartTime/oilTime limits that OnClick
    /// enforces are already reached.
    /// </summary>
    public void Init()
    {
        count = Constant.GetShopItemCount(type);
        txtCount.text = count.ToString();
        if(count == 0)
        {
            GetComponent<Image>().color = Color.black;
        }
        else
        {
            // HEAL is checked against both expTime and oilTime, so it is blocked once either has
            // reached 1. HEALTH is blocked only once heartTime reaches 2.
            if(type == ShopItem.ITEM_TYPE.HEAL && ButtonGameItem.instance.expTime >= 1)
            {
                GetComponent<Image>().color = Color.black;
            }
            if (type == ShopItem.ITEM_TYPE.HEALTH && ButtonGameItem.instance.heartTime >= 2)
            {
                GetComponent<Image>().color = Color.black;
            }
            if (type == ShopItem.ITEM_TYPE.HEAL && ButtonGameItem.instance.oilTime >= 1)
            {
                GetComponent<Image>().color = Color.black;
            }
        }
    }

    public void OnClick()
    {
        // If the count is zero the click does nothing. The usage limits below are the same ones
        // Init uses to darken the icon.
        if(count > 0)
        {
            if (type == ShopItem.ITEM_TYPE.HEAL && ButtonGameItem.instance.expTime >= 1)
            {
                return;
            }
            if (type == ShopItem.ITEM_TYPE.HEALTH && ButtonGameItem.instance.heartTime >= 2)
            {
                return;
            }
            if (type == ShopItem.ITEM_TYPE.HEAL && ButtonGameItem.instance.oilTime >= 1)
            {
                return;
            }
            ButtonGameItem.instance.Init(type, GetComponent<Image>().sprite);
        }
    }
	
}
