/*
 * Flies a cannon shell along a parabola so it lands on a fixed target exactly tMax seconds after
 * Init. Init picks the sprite by level and solves the horizontal and vertical launch speeds.
 * Update then moves x at a constant rate and y by v0*t - g*t²/2. At tMax it spawns an explosion at
 * the target, despawns itself and plays a sound.
 */
using UnityEngine;

public class CanonBoom : MonoBehaviour
{
	public float tMax;
	public float g;

	private Vector3 target;
	private float v0;
	private float vx;
	private float timecount;
	public string poolName = "Bullets";
    private int damage;
    private Vector3 currentPos;
    public string effects = "CanonBoomExplosion";
    public Sprite[] listImg;

    public void Init(int pDamage, Vector3 pos, int level)
	{
        // level indexes listImg directly, so it must fall within the array.
        GetComponent<SpriteRenderer>().sprite = listImg[level];
        damage = pDamage;
		target = pos;
		timecount = 0;
		float y = target.y - this.transform.position.y;
		// Solves y = v0*t - g*t²/2 at t = tMax; for example, y = 0, tMax = 1 and g = 10 give v0 =
		// 5, peaking at 1.25 after 0.5 s.
		v0 = (y + tMax * tMax * g * 0.5f)/ tMax;
		// Constant horizontal speed, so x reaches the target exactly at tMax.
		vx = (target.x - transform.position.x) / tMax;
		timecount = 0;
        currentPos = transform.position;
        GetComponent<Rigidbody2D>().AddTorque(Random.Range(-500f,500f));
    }

	void Update ()
	{
		if (timecount < tMax)
		{
            timecount += Time.deltaTime;
            currentPos += Vector3.right * vx * Time.deltaTime;
            transform.position = currentPos + Vector3.up*(v0* timecount - Mathf.Pow(timecount, 2)*g *0.5f);
		}else
		{
            Transform t = MyPool.SpawnObj("Bullets", "CanonBoomExplosion");
            t.position = target;
			// At cannon level 5 or higher, there is a 30% chance of Init(damage, true, 0.5) and
			// otherwise Init(damage, false, 1).
			if (GameManager.instance.canonLevel >= 5)
            {
                if (Constant.HasChance(0.3f))
                    t.GetComponent<Explosion>().Init(damage, true, 0.5f);
                else
                    t.GetComponent<Explosion>().Init(damage, false, 1f);
            }
            else
            {
                t.GetComponent<Explosion>().Init(damage, false, 1);
            }
            // The shell returns to poolName, while the explosion always comes from the "Bullets"
            // pool.
            MyPool.DespawnObj(poolName, transform);
            SoundManager.PlaySound("canon_boom_explosion");
		}

        // MapPosition is applied every frame, including the frame the shell despawns.
        transform.position = Constant.MapPosition(transform.position);
	}
}
