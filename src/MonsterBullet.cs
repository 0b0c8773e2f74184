using UnityEngine;

/// <summary>
/// The cave's shot: it flies to a spot near its end point and hurts the ally bodies within range
/// there.
/// </summary>
public class MonsterBullet : MonoBehaviour
{
    public int damage = 50;
    public float speed = 3f;
    public float range = 0.5f;

    Vector3 mark;

    public void Init(Transform endPoint)
    {
        // Each shot lands up to 0.5 from the end point, so a volley spreads.
        mark = endPoint.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0);
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, mark, speed * Time.deltaTime);
        if (transform.position == mark)
        {
            EnemyExplosion.Hurt(mark, range, damage);
            MyPool.DespawnObj("World1", transform);
        }
    }
}
