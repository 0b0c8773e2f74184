/*
 * Shows an enemy type's localized name and description, read under the keys type + "_name" and
 * type + "_des"; closing hides the popup with a touch sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupNewEnemy : MonoBehaviour
{
    public Text txtName;
    public Text txtDes;

    public void Init(EnemyData.ENEMY_TYPE aType)
    {
        gameObject.SetActive(true);
        txtName.text = CustomLocalization.Get(aType + "_name");
        txtDes.text = CustomLocalization.Get(aType + "_des");
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
        SoundManager.PlaySound("touch");
    }
}
