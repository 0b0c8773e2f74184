using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Upgrade room detail panel for the last clicked ButtonUpgrade node.
/// </summary>
public class InfoUpgrade : MonoBehaviour
{
    public Text txtTitle;
    public Text txtDes;
    public Text txtPoint;
    public GameObject btUpgrade;

    ButtonUpgrade node;

    public void Init(ButtonUpgrade pNode)
    {
        node = pNode;
        txtTitle.text = CustomLocalization.Get(node.type + "_upgrade") + " " + node.level;
        txtDes.text = CustomLocalization.Get(node.type + "" + node.level + "_upgrade_des");
        txtPoint.text = node.value.ToString();
        btUpgrade.SetActive(node.canUpgrade);
    }

    /// <summary>
    /// Buys the shown node when it is the next one and enough points are left.
    /// </summary>
    public void OnUpgrade()
    {
        if (node.canUpgrade && UpgradeRoom.instance.Points >= node.value)
        {
            UpgradeRoom.instance.Points -= node.value;
            // SetUpgradeLevel notifies the node buttons, so node.canUpgrade is updated before Init.
            UpgradeRoom.instance.SetUpgradeLevel(node.type, node.level);
            SoundManager.PlaySound("unlock");
            Init(node);
        }
    }
}
