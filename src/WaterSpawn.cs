/*
 * A water enemy carrying an egg that grows one stage every timeScale seconds. Each stage slows the
 * carrier and enlarges the egg sprites. On the ninth tick, or when the carrier dies, the egg
 * bursts. The burst plays an explosion whose damage scales with the stage and spawns that many
 * WATER_TINY enemies. Init reads the number from the "pathN" name to find a group of four paths,
 * and the spawned enemies pick from that group. Death runs OnExplosion only when State is not
 * already DEATH, and always before the base death logic.
 */
using UnityEngine;

public class WaterSpawn : WaterSmall
{
    public Sprite[] seeBugSpr;
    public SpriteRenderer spr;
    public SpriteRenderer sprWater;

    public Animator effExplode;
    public Transform spawnPoint;
    public float timeScale = 2.5f;

    private int pathIndex;
    int count;
    float timeCount;
    bool isExplosion;
    float originalArmor;

    #region method
    public override void Init(string pathName, int index = 0, bool includeCoin = true)
    {
        base.Init(pathName, index, includeCoin);

        int n = 0;
        // Looks for N from 0 to 30 in the "pathN" name. A name that does not match leaves n at 0.
        for (int i = 0; i <= 30; i++)
        {
            if ("path"+i == pathName)
            {
                n = i;
                break;
            }
        }

        // Paths form groups of four. For example, path1 to path4 give group 0, and path7 gives
        // (7-1)/4 = 1. For n = 0, integer division of -1 by 4 truncates to 0.
        InitEgg((n - 1) / 4);

        // The armor is saved after base Init so OnChangeState can restore it on leaving SWIM.
        originalArmor = unitBody.armor;
    }

    protected override void OnChangeState()
    {
        base.OnChangeState();

        if (State == STATE.SWIM)
        {
            // While swimming, armor is fixed at 0.2 whatever the saved value is.
            unitBody.armor = 0.2f;
        }
        else
        {
            unitBody.armor = originalArmor;
        }
    }

    public void InitEgg(int _pathIndex)
    {
        pathIndex = _pathIndex;
        count = 0;
        timeCount = 0;
        spr.gameObject.SetActive(true);
        sprWater.gameObject.SetActive(false);
        spr.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        sprWater.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        isExplosion = false;
        spr.sprite = seeBugSpr[0];
        effExplode.gameObject.SetActive(false);
    }

    void EggUpdate()
    {
        if (!isExplosion)
        {
            timeCount += Time.deltaTime;
            if (timeCount >= timeScale)
            {
                // At count 7 and 8 the second sprite is shown, and the ninth tick explodes. Egg
                // scale is 0.2 + 0.1 × count, so count 5 tweens to 0.7 over 0.3 seconds.
                count++;
                if (count >= 9)
                {
                    isExplosion = true;
                    // Count is held at 8, so explosion damage and the number of spawned enemies
                    // use 8, not 9.
                    count = 8;
                    Explosion();
                }
                else
                {
                    if (count >= 7)
                    {
                        spr.sprite = seeBugSpr[1];
                    }
                    timeCount = 0;
                    LeanTween.scale(spr.gameObject, new Vector3(0.2f + 0.1f * count, 0.2f + 0.1f * count, 0.2f + 0.1f * count), 0.3f);
                    LeanTween.scale(sprWater.gameObject, new Vector3(0.2f + 0.1f * count, 0.2f + 0.1f * count, 0.2f + 0.1f * count), 0.3f);
                }
            }
        }
    }

    public override void DoUpdate()
    {
        base.DoUpdate();

        EggUpdate();
    }

    public override void Move()
    {
        // Each egg stage cuts speed by 0.1. For example, velocity 1.0 at count 8 gives 0.2, and
        // the slow percent then multiplies that.
        float speed = enemyData.velocity - count * 0.1f;
        if (isSlow) {
            speed *= slowPercent;
        }
        path.Move(speed);
    }

    public void Explosion()
    {
        Death();
    }

    public void OnExplosion()
    {
        spr.gameObject.SetActive(false);
        sprWater.gameObject.SetActive(false);
        unitBody.Health = 0;
        effExplode.gameObject.SetActive(true);
        if (State == STATE.SWIM)
        {
            effExplode.Play("explosion");
        }
        else
        {
            effExplode.Play("explosion1");
        }
        // Explosion damage is the enemy's damage times count. An egg at count 0 deals 0 and spawns
        // nothing.
        effExplode.GetComponent<EnemyExplosion>().Init(enemyData.GetDamage() * count);

        for (int i = 0; i < count; i++)
        {
            Vector3 pos = new Vector3(spawnPoint.position.x + Random.Range(-0.5f, 0.5f), spawnPoint.position.y + Random.Range(-0.5f, 0.5f));
            Transform obj = MyPool.SpawnObj("Enemy", EnemyData.ENEMY_TYPE.WATER_TINY.ToString(), pos, Quaternion.identity);
            // Random.Range excludes its integer upper bound. Group 1 therefore gives path5 to
            // path8.
            int n = (pathIndex * 4) + Random.Range(1, 5);
            // Each spawned enemy receives the carrier's current path index.
            obj.GetComponent<EnemyBase>().Init("path" + n, path.CurrentIndex);
            obj.position = pos;
            // Registering the spawned enemies lets WaveManager hold off victory until they are
            // gone.
            WaveManager.Instance.listEnemies.Add(obj.GetComponent<EnemyBase>());
        }
    }

    public override void Death(UnitBody aBody = null)
    {
        if (State != STATE.DEATH)
        {
            OnExplosion();
        }
        base.Death(aBody);
    }

    public override void SpawnBlood() {
        if (inWater)
        {
            return;
        }

        // The puddle is placed at the explosion effect rather than at the carrier's position.
        Transform blood = MyPool.SpawnObj("Effects", "Fx_BloodPuddle", effExplode.transform.position, Quaternion.Euler(Vector3.right * 35));
        var main = blood.GetComponent<ParticleSystem>().main;
        main.startSize = 0.6f;
        main.startColor = new Color(0.16f, 0.26f, 0.235f, 0.6f);
    } 
    #endregion
}
