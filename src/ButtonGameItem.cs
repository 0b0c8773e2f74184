/*
 * Shows a consumable-item button. Selecting it slides out an item list, and once Init has chosen
 * an item, the next touch release spends one stored unit of that item. Selecting plays the list's
 * "show" animation, registers the button with GameManager and refreshes each GameItem in the list.
 * Deselecting hides the list, restores the icon captured in Start and clears GameManager's
 * selection if it still points here. While the button is selected, EasyTouch touch-ups drive it:
 * with no item chosen the touch only closes the list, otherwise the touch point becomes a world
 * position for Deploy.
 */
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;

public class ButtonGameItem : MonoBehaviour
{
    /// <summary>
    /// Start assigns this, so it refers to whichever button started last.
    /// </summary>
    public static ButtonGameItem instance;
    public bool isExpBuff;

	public RectTransform listItem;
	public Image icon;

	protected bool _isSelected;
    public GameObject selected;

    /// <summary>
    /// Each of these counters rises once per successful deploy of the matching type; only EXP,
    /// HEALTH and OIL are counted.
    /// </summary>
    public int expTime;
    public int heartTime;
    public int oilTime;

    private Sprite current;
    public ShopItem.ITEM_TYPE selectedType;
    private bool selectItem;

    [System.NonSerialized]
    public int itemCount;

	public bool IsSelected
	{
		set
		{
			_isSelected = value;
			selected.SetActive(_isSelected);
			if (_isSelected)
			{
				GameManager.instance.ChangeSelectedUI(gameObject);
				listItem.GetComponent<Animator>().Play("show");
				UpdateList();
			}else
			{
				listItem.GetComponent<Animator>().Play("hide");
                // Puts back the sprite saved in Start, undoing the icon swap done by Init.
                icon.sprite = current;
                selectItem = false;
                // Clears GameManager's selection only when it still refers to this button, so
                // closing here does not wipe another button's selection.
                if (GameManager.instance.GetSelectedUI() == gameObject)
                {
                    GameManager.instance.SetSelectedObj(null);
                }
			}
		}
		get
		{
			return _isSelected;
		}
	}

	public void UpdateList()
	{
		// List entries are expected as children of listItem's first child; children without a
		// GameItem are skipped.
		for (int i = 0; i < listItem.GetChild (0).childCount; i++)
		{
			GameItem item = listItem.GetChild (0).GetChild (i).GetComponent<GameItem> ();
			if (item != null)
			{
				item.Init ();
			}
		}
	}

    public void Deselect()
    {
        IsSelected = false;
    }

    public void Init(ShopItem.ITEM_TYPE pType, Sprite pIcon)
    {
        selectedType = pType;
        icon.sprite = pIcon;
        listItem.GetComponent<Animator>().Play("hide");
        // This flag is what lets the next touch-up deploy; deselecting clears it, so each Init
        // serves one placement.
        selectItem = true;
    }

	void Start ()
	{
		instance = this;
		// Captured before any Init call replaces the sprite, so it holds the button's default
		// icon.
		current = icon.sprite;
	}

	public void OnClick()
	{
		IsSelected = !IsSelected;
	}

	void OnEnable()
	{
		EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
	}

	void OnDisable()
	{
		EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
	}

	void OnDestroy()
	{
		// Unsubscribes again in case OnDisable already ran; removing a handler that is no longer
		// attached leaves the event unchanged.
		EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
	}

	protected virtual void EasyTouch_On_TouchUp(Gesture gesture)
	{
		if (!IsSelected)
		{
			return;
		}
		// A touch while the list is open but no item is chosen just closes the list.
		if (!selectItem)
		{
			IsSelected = false;
			return;
		}
		Vector3 pos = Camera.main.ScreenToWorldPoint(gesture.position);
		// Zeroing z keeps the spawn on the 2D play plane whatever depth the camera conversion
		// produced.
		pos.z = 0;
		Deploy(pos);
	}

    void Deploy(Vector3 position)
    {
        int count = Constant.GetShopItemCount(selectedType);
        // With zero stock nothing is applied or counted, but the deselect at the end still runs.
        if (count > 0)
        {
            count--;
            itemCount++;
            Constant.SetShopItemCount(selectedType, count);
            switch (selectedType)
            {
                case ShopItem.ITEM_TYPE.HEALTH:
                    GameManager.instance.DecreaseHeart(-5);
                    heartTime++;
                    break;
                case ShopItem.ITEM_TYPE.OIL:
                    // Oil is converted straight into 500 coins.
                    CoinManager.GetInstance().Coin += 500;
                    oilTime++;
                    break;
                case ShopItem.ITEM_TYPE.BOOM:
                    // Effects spawn at the touch position, rotated 90 degrees about the z axis.
                    MyPool.SpawnObj("Effects", "Nuclear", position, Quaternion.Euler(Vector3.forward * 90));
                    break;
                case ShopItem.ITEM_TYPE.SHIELD:
                    Transform shield = MyPool.SpawnObj("Effects", "ShieldBuff", position, Quaternion.Euler(Vector3.forward * 90));
                    shield.GetComponent<ShieldBuff>().Init();
                    break;
                case ShopItem.ITEM_TYPE.EXP:
                    expTime++;
                    isExpBuff = true;
                    break;
                case ShopItem.ITEM_TYPE.TOWER_BOOST:
                    Transform tower = MyPool.SpawnObj("Effects", "TowerItemBuff", position, Quaternion.Euler(Vector3.forward * 90));
                    tower.GetComponent<TowerBuff>().Init();
                    break;
            }
        }
        // Runs whether or not stock was spent, hiding the list and restoring the icon.
        IsSelected = false;
    }
}
