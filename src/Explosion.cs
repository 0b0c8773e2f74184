using UnityEngine;

/// <summary>
/// A blast that hurts (and may stun) the enemies it touches during its first 0.1 s, and sends
/// TakeDamage(int) to other colliders it touches, such as the cave gate. Prefabs spawned without
/// Init, such as "Nuclear", use the fields set on them.
/// </summary>
public class Explosion : MonoBehaviour
{
    public int damage;
    public bool isStun;
    public float stunTime = 1f;
    public string poolName = "Effects";

    void OnEnable()
    {
        GetComponent<Collider2D>().enabled = true;
        Invoke("HideCollider", 0.1f);
        Invoke("Deactive", 1f);
    }

    public void Init(int _damage, bool _isStun, float _stunTime)
    {
        damage = _damage;
        isStun = _isStun;
        stunTime = _stunTime;
    }

    void HideCollider()
    {
        GetComponent<Collider2D>().enabled = false;
    }

    void Deactive()
    {
        MyPool.DespawnObj(poolName, transform);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        EnemyBase enemy = col.GetComponent<EnemyBase>();
        if (enemy != null)
        {
            enemy.TakeDamage(damage);
            if (isStun)
            {
                enemy.InitStun(stunTime);
            }
        }
        else
        {
            col.SendMessage("TakeDamage", damage, SendMessageOptions.DontRequireReceiver);
        }
    }
}
