/*
 * Represents one node of a tower upgrade tree, identified by tower type and level, with value as
 * its point cost. Init compares the node's level with UpgradeRoom's current level for that type.
 * Owned levels hide the cost, the next level becomes purchasable, and higher levels are greyed
 * out. Start subtracts the cost of owned levels from UpgradeRoom.Points and subscribes to
 * level-change and reset events. The level-1 BASE node preselects itself in the info panel, and
 * OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonUpgrade : MonoBehaviour
{
    public Constant.TOWER_TYPE type;
    public int level;
    public int value;
    public bool canUpgrade;

    public GameObject disable;
    public GameObject bgPoint;
    public Text txtPoint;

    void Start()
    {
        Init();
        int upgradeLevel = UpgradeRoom.instance.GetUpgradeLevel(type);
        if (level <= upgradeLevel)
        {
            // Each owned node subtracts its cost once here, so after all buttons start, Points
            // reflects what remains after owned upgrades.
            UpgradeRoom.instance.Points -= value;
        }
        UpgradeRoom.instance.On_ChangeLevel += UpgradeRoom_instance_On_ChangeLevel;
        UpgradeRoom.instance.On_Reset += OnReset;
        // The first BASE node acts as the default selection, moving the marker and filling the
        // info panel.
        if (level == 1 && type == Constant.TOWER_TYPE.BASE)
        {
            UpgradeRoom.instance.select.position = transform.position;
            UpgradeRoom.instance.infoUpgrade.Init(this);
        }
    }

    void OnReset()
    {
        Init();
    }

    void Init()
    {
        int upgradeLevel = UpgradeRoom.instance.GetUpgradeLevel(type);
        txtPoint.gameObject.SetActive(true);
        if (level <= upgradeLevel)
        {
            disable.SetActive(false);
            bgPoint.SetActive(false);
            txtPoint.gameObject.SetActive(false);
            canUpgrade = false;
        }else if (level == upgradeLevel + 1)
        {
            disable.SetActive(false);
            bgPoint.SetActive(true);
            txtPoint.gameObject.SetActive(true);
            txtPoint.text = value.ToString();
            canUpgrade = true;
        }else
        {
            disable.SetActive(true);
            bgPoint.SetActive(false);
            txtPoint.gameObject.SetActive(true);
            txtPoint.text = value.ToString();
            canUpgrade = false;
        }
    }

    /// <summary>
    /// Init rereads the level from UpgradeRoom instead of using this event argument, and the
    /// argument hides the level field here.
    /// </summary>
    void UpgradeRoom_instance_On_ChangeLevel(Constant.TOWER_TYPE pTypes, int level)
    {
        if (type == pTypes)
        {
            Init();
        }
    }

    void OnDisable()
    {
    }

    void OnDestroy()
    {
        // Removes the same handlers added in Start, so UpgradeRoom no longer calls into a
        // destroyed button.
        UpgradeRoom.instance.On_ChangeLevel -= UpgradeRoom_instance_On_ChangeLevel;
        UpgradeRoom.instance.On_Reset -= OnReset;
    }

    public void OnClick()
    {
        UpgradeRoom.instance.select.position = transform.position;
        UpgradeRoom.instance.infoUpgrade.Init(this);
        SoundManager.PlaySound("touch");
    }

    public void Reset()
    {
        Init();
    }
}
