using UnityEngine;

/// <summary>
/// Button that GameManager.ShowNewEnemy clones for an enemy type met for the first time.
/// </summary>
public class NewEnemyButton : MonoBehaviour
{
    public EnemyData.ENEMY_TYPE type;

    public void Init(EnemyData.ENEMY_TYPE aType)
    {
        type = aType;
    }

    public void OnClick()
    {
        GameManager.instance.newEnemyPopup.Init(type);
        SoundManager.PlaySound("touch");
        Destroy(gameObject);
    }
}
