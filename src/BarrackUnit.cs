using UnityEngine;

/// <summary>
/// A soldier. It blocks one free enemy in its tower's range, walks to it and strikes it on its fire
/// rate (the "danh" clip's AttackAct event deals the blow); it dies at zero health, releases the
/// enemy and comes back at its post after timeSpawn.
/// </summary>
public class BarrackUnit : MonoBehaviour
{
    public enum STATE { IDLE, MOVE, ATTACK, DEATH }

    public Animator anim;
    public UnitBody body;
    public UnitBody Body { get { return body; } }

    [System.NonSerialized]
    public BarrackTower controller;
    protected EnemyBase _target;

    STATE state;
    public STATE State
    {
        get { return state; }
        set
        {
            // A change plays the state's clip ("idle", "move", "death"; an attack plays "danh").
            if (state == value)
            {
                return;
            }
            state = value;
            timeCount = 0;
            if (state == STATE.DEATH)
            {
                _target = null;
            }
            if (state != STATE.ATTACK)
            {
                anim.Play(state.ToString().ToLower());
            }
        }
    }

    Vector3 post;
    float timeSpawn;
    float timeCount;

    public virtual void Init(BarrackTower _controller, int _damage, float _fireRate, int _healthMax, float _speed, float armor, float timeSpawn)
    {
        controller = _controller;
        this.timeSpawn = timeSpawn;
        post = transform.position;
        body.Init(gameObject, _damage, _fireRate, _healthMax, _speed, armor);
        State = STATE.IDLE;
    }

    void Update()
    {
        DoUpdate();
    }

    protected virtual void DoUpdate()
    {
        if (State == STATE.DEATH)
        {
            timeCount += Time.deltaTime;
            if (timeCount >= timeSpawn)
            {
                ReSpawn();
            }
            return;
        }
        CheckDeath();
        if (State == STATE.DEATH)
        {
            return;
        }
        if (_target != null && _target.IsDeath())
        {
            _target = null;
        }
        if (_target == null)
        {
            FindTarget();
        }
        Vector3 dest = _target != null ? _target.opponentPoint.position : post;
        if (Vector2.Distance(transform.position, dest) > 0.05f)
        {
            State = STATE.MOVE;
            // Faces where it walks, so anim.transform.right points ahead.
            anim.transform.eulerAngles = dest.x < transform.position.x ? Vector3.up * 180f : Vector3.zero;
            transform.position = Vector3.MoveTowards(transform.position, dest, body.speed * Time.deltaTime);
        }
        else if (_target == null)
        {
            State = STATE.IDLE;
        }
        else
        {
            State = STATE.ATTACK;
            timeCount += Time.deltaTime;
            if (timeCount >= body.fireRate)
            {
                timeCount = 0;
                Attack();
            }
        }
    }

    /// <summary>
    /// Takes the first live enemy in the tower's range that nobody blocks yet.
    /// </summary>
    void FindTarget()
    {
        for (int i = 0; i < controller.AttackRange.listEnemy.Count; i++)
        {
            EnemyBase enemy = controller.AttackRange.listEnemy[i];
            if (!enemy.IsDeath() && enemy.target == null)
            {
                _target = enemy;
                enemy.SetTarget(body);
                return;
            }
        }
    }

    public virtual void Attack()
    {
        anim.Play("danh", 0, 0);
    }

    void AttackAct()
    {
        if (_target != null)
        {
            _target.TakeDamage(GetDamage(), SoundText.TEXT.MAX, 0, body);
        }
    }

    public int GetDamage()
    {
        return body.damage;
    }

    public virtual void CheckDeath()
    {
        if (body.Health <= 0 && State != STATE.DEATH)
        {
            if (_target != null)
            {
                _target.SetTarget(null);
            }
            State = STATE.DEATH;
        }
    }

    public virtual void ReSpawn()
    {
        transform.position = post;
        body.Revive();
        State = STATE.IDLE;
    }
}
