/*
 * Drives one pooled enemy each frame. DoUpdate settles death first, counts down stun and skips the
 * rest while stunned or frozen, then walks the path in MOVE or SWIM or hits its target in ATTACK.
 * Allies pair with enemies through the static FindTargets and SetTarget; gaining a target turns
 * MOVE into ATTACK, and losing it turns it back. Death pays once behind isDeath, leaves
 * listEnemies at once and despawns a second later, and Init resets the per-life fields for the
 * next spawn.
 */
using UnityEngine;

/// <summary>
/// Enemy that walks its path, fights the ally blocking it, takes hearts at the path's end and pays
/// coins, gems and hero exp once when it dies.
/// </summary>
public class EnemyBase : MonoBehaviour
{
    /// <summary>
    /// Only MOVE, SWIM and ATTACK act in DoUpdate; ENLARGE and DEATH just play their clips.
    /// </summary>
    public enum STATE { MOVE, ATTACK, SWIM, ENLARGE, DEATH }

    public EnemyData.ENEMY_TYPE type;
    public UnitBody unitBody;
    public FollowingPath path;
    public Animator anim;
    public Transform centerPoint;
    public Transform opponentPoint;

    public EnemyData enemyData;
    public UnitBody target;
    public bool isSlow;
    public float slowPercent;

    STATE state;
    /// <summary>
    /// Death sets it and only Init clears it. It blocks Update, TakeDamage and a second Death, so
    /// rewards pay once per life.
    /// </summary>
    bool isDeath;
    /// <summary>
    /// False drops only the coins; the gem roll and hero exp still happen.
    /// </summary>
    bool includeCoin;
    float timeStun;
    /// <summary>
    /// Reset on each hit and by Init, but not when the target changes.
    /// </summary>
    float timeAttack;

    public STATE State
    {
        get { return state; }
        set
        {
            state = value;
            OnChangeState();
        }
    }

    #region method
    public virtual void Init(string pathName, int index = 0, bool includeCoin = true)
    {
        this.includeCoin = includeCoin;
        isDeath = false;
        isSlow = false;
        target = null;
        timeStun = 0;
        timeAttack = 0;
        enemyData = GameData.GetInstance().enemyDic[type.ToString()];
        // Set before the body's Init, so WaterSpawn's OnChangeState cannot overwrite the new armor.
        State = STATE.MOVE;
        // Health doubles in game mode 2, so 100 becomes 200.
        unitBody.Init(gameObject, enemyData.GetDamage(), enemyData.fireRate, enemyData.health * (GameManager.instance.gameMode == 2 ? 2 : 1), enemyData.velocity, enemyData.armor);
        path.Init(pathName, index);
    }

    void Update()
    {
        if (!isDeath)
        {
            DoUpdate();
        }
    }

    public virtual void DoUpdate()
    {
        if (isDeath)
        {
            return;
        }
        // Reflect and poison lower Health outside TakeDamage.
        if (unitBody.Health <= 0)
        {
            Death();
            return;
        }
        // The countdown runs before the check, so the frame in which the stun runs out already
        // acts: 0.01 s left and a 0.02 s frame give -0.01, so stunEff goes off and the state logic
        // runs.
        if (timeStun > 0)
        {
            timeStun -= Time.deltaTime;
        }
        unitBody.stunEff.SetActive(timeStun > 0);
        if (timeStun > 0 || unitBody.IsFreeze())
        {
            return;
        }
        switch (State)
        {
            case STATE.MOVE:
                // SWIM ignores target, so a swimming enemy cannot be held. In MOVE, a target
                // switches the state to ATTACK on this frame, and the first attack tick comes on
                // the next frame.
                if (target != null)
                {
                    State = STATE.ATTACK;
                }
                else
                {
                    OnMoveUpdate();
                }
                break;
            case STATE.SWIM:
                OnMoveUpdate();
                break;
            case STATE.ATTACK:
                OnAttackUpdate();
                break;
        }
    }

    void OnMoveUpdate()
    {
        Move();
        // Reaching the path end skips Death, so no coins, gem or exp are paid; the enemy leaves
        // listEnemies and goes back to the pool at once.
        if (path.IsEndPoint())
        {
            GameManager.instance.DecreaseHeart(enemyData.heart);
            WaveManager.Instance.listEnemies.Remove(this);
            MyPool.DespawnObj("Enemy", transform);
        }
    }

    void OnAttackUpdate()
    {
        // Clearing target keeps MOVE from switching straight back to ATTACK.
        if (target == null || target.Health <= 0)
        {
            target = null;
            State = STATE.MOVE;
            return;
        }
        timeAttack += Time.deltaTime;
        // With fireRate 1.5 and 0.02 s frames, a hit lands every 75 frames, and each hit restarts
        // the attack clip.
        if (timeAttack >= enemyData.fireRate)
        {
            timeAttack = 0;
            anim.Play("attack", 0, 0);
            target.TakeDamage(enemyData.GetDamage(), 0, unitBody);
        }
    }

    /// <summary>
    /// InitSlow(0.5) on velocity 2 gives a speed of 1; a later InitSlow replaces the factor rather
    /// than stacking with it.
    /// </summary>
    public virtual void Move()
    {
        float speed = enemyData.velocity;
        if (isSlow)
        {
            speed *= slowPercent;
        }
        path.Move(speed);
    }

    /// <summary>
    /// Plays the state's name in lower case: "move", "attack", "swim", "enlarge", "death".
    /// </summary>
    protected virtual void OnChangeState()
    {
        anim.Play(State.ToString().ToLower());
    }

    public virtual void TakeDamage(int damage, SoundText.TEXT textSfx = SoundText.TEXT.MAX, float ignoreArmor = 0, UnitBody aBody = null)
    {
        if (isDeath)
        {
            return;
        }
        if (textSfx != SoundText.TEXT.MAX)
        {
            MyPool.SpawnObj("Effects", "SoundText", transform.position + Vector3.up * 0.5f, Quaternion.identity).GetComponent<SoundText>().Init(textSfx, transform.position + Vector3.up * 0.5f);
        }
        unitBody.TakeDamage(damage, ignoreArmor, aBody);
        if (unitBody.Health <= 0)
        {
            Death(aBody);
        }
    }

    /// <summary>
    /// Death called from DoUpdate has no aBody, so no hero gains exp. Leaving listEnemies here
    /// keeps FindTargets off the body during its last second.
    /// </summary>
    public virtual void Death(UnitBody aBody = null)
    {
        if (isDeath)
        {
            return;
        }
        isDeath = true;
        State = STATE.DEATH;
        if (includeCoin)
        {
            CoinManager.GetInstance().Coin += enemyData.coin;
        }
        if (Constant.HasChance(enemyData.gemChance))
        {
            CoinManager.GetInstance().AddGem(1);
            MyPool.SpawnObj("Effects", "GemText", transform.position, Quaternion.identity).GetComponent<GemText>().Init(1);
        }
        if (aBody != null && aBody.controller.tag == "Hero")
        {
            aBody.controller.GetComponent<HeroUnit>().OnKill(enemyData.exp);
        }
        SpawnBlood();
        WaveManager.Instance.listEnemies.Remove(this);
        // The body stays a second so the death animation and any burst can play.
        Invoke("Despawn", 1f);
    }

    void Despawn()
    {
        MyPool.DespawnObj("Enemy", transform);
    }

    public virtual void SpawnBlood()
    {
        MyPool.SpawnObj("Effects", "Fx_BloodPuddle", transform.position, Quaternion.Euler(Vector3.right * 35));
    }

    public bool IsDeath()
    {
        return isDeath;
    }

    /// <summary>
    /// An ally that blocks this enemy; null releases it.
    /// </summary>
    public void SetTarget(UnitBody aBody)
    {
        target = aBody;
    }

    /// <summary>
    /// For the ally body at pos: keeps target while it lives within range, else blocks the first free
    /// enemy within range; subTarget is another enemy within range.
    /// </summary>
    public static void FindTargets(UnitBody body, Vector3 pos, float range, ref EnemyBase target, out EnemyBase subTarget)
    {
        // Example with target null: A, in range but already blocked, becomes subTarget; free B
        // becomes target and gets SetTarget(body); free C is ignored. A dropped target is released
        // with SetTarget(null). Distance counts x and y only.
        if (target != null && (target.IsDeath() || Vector2.Distance(pos, target.transform.position) > range))
        {
            target.SetTarget(null);
            target = null;
        }
        subTarget = null;
        for (int i = 0; i < WaveManager.Instance.listEnemies.Count; i++)
        {
            EnemyBase enemy = WaveManager.Instance.listEnemies[i];
            if (enemy == target || Vector2.Distance(pos, enemy.transform.position) > range)
            {
                continue;
            }
            if (target == null && enemy.target == null)
            {
                target = enemy;
                enemy.SetTarget(body);
            }
            else if (subTarget == null)
            {
                subTarget = enemy;
            }
        }
    }

    public void InitFreeze(float time)
    {
        unitBody.InitFreeze(time);
    }

    public void InitStun(float time)
    {
        // The longer stun wins: 0.3 s left and InitStun(1) give 1, while InitStun(0.2) with 1 s
        // left keeps 1.
        timeStun = Mathf.Max(timeStun, time);
    }

    public void InitShock()
    {
        InitStun(1f);
    }

    public void InitFire()
    {
        unitBody.InitFire();
    }

    /// <summary>
    /// Speed is multiplied by percent until CancelSlow.
    /// </summary>
    public void InitSlow(float percent)
    {
        isSlow = true;
        slowPercent = percent;
    }

    public void CancelSlow()
    {
        isSlow = false;
    }
    #endregion
}
