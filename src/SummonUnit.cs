using UnityEngine;

/// <summary>
/// A summoned fighter. When spawned it initialises its body from its own fields, then blocks one
/// free enemy within range and hits target (else subTarget) on its fire rate, like a soldier.
/// </summary>
public class SummonUnit : MonoBehaviour
{
    public enum STATE { IDLE, DEATH }

    public UnitBody body;
    public Animator anim;
    public int damage;
    public float fireRate = 1;
    public int health;
    public float speed;
    public float armor;
    public float range = 1;

    protected EnemyBase target;
    protected EnemyBase subTarget;

    float timeAttack;

    STATE state;
    public STATE State
    {
        get { return state; }
        set
        {
            state = value;
            OnChangeState();
        }
    }

    void OnEnable()
    {
        body.Init(gameObject, damage, fireRate, health, speed, armor);
        State = STATE.IDLE;
    }

    void Update()
    {
        DoUpdate();
    }

    void DoUpdate()
    {
        if (State == STATE.DEATH)
        {
            OnDeathUpdate();
            return;
        }
        if (body.Health <= 0)
        {
            State = STATE.DEATH;
            return;
        }
        EnemyBase.FindTargets(body, transform.position, range, ref target, out subTarget);
        timeAttack += Time.deltaTime;
        if ((target != null || subTarget != null) && timeAttack >= body.fireRate)
        {
            timeAttack = 0;
            anim.Play("attack", 0, 0);
            MeleeAttack();
        }
    }

    protected virtual void MeleeAttack()
    {
        EnemyBase enemy = target != null ? target : subTarget;
        enemy.TakeDamage(body.damage, SoundText.TEXT.MAX, 0, body);
    }

    public virtual void OnDeathUpdate()
    {
    }

    /// <summary>
    /// Plays the state's clip ("idle", "death"); at death it releases the enemy it blocks.
    /// </summary>
    public virtual void OnChangeState()
    {
        anim.Play(State.ToString().ToLower());
        if (State == STATE.DEATH && target != null)
        {
            target.SetTarget(null);
            target = null;
        }
    }

    public virtual void Deactive()
    {
    }
}
