using UnityEngine;
using HedgehogTeam.EasyTouch;

/// <summary>
/// The hero: idles at targetPoint (its model walks there), blocks one enemy in range and shoots
/// rangeTarget on its fire rate ("attack" calls AttackRange), gains kills and exp, levels up and
/// saves, dies at zero health and revives after 15 s. Selected, the next tap moves targetPoint.
/// </summary>
public class HeroUnit : MonoBehaviour
{
    public enum STATE { IDLE, MOVE, ATTACK, SKILL1, SKILL2, SKILL3, SKILL4, SKILL5, DEATH }

    public HeroData.HERO_TYPE heroType;
    public Sprite icon;
    public Transform targetPoint;
    public UnitBody body;
    public Animator anim;
    public Transform model;
    public int[] skillLevel = new int[5];

    public System.Action OnExpGain;
    public System.Action OnLevelUp;
    public System.Action OnDeselect;

    protected HeroData data;
    protected int level;
    protected int exp;
    protected float[] skillTimeCount = new float[5];
    protected EnemyBase _target;
    protected EnemyBase subTarget;
    protected EnemyBase rangeTarget;

    float timeAttack;

    public bool IsInit { get; set; }
    public int Level { get { return level; } }
    public int Exp { get { return exp; } }
    public int ExpAcquire { get; set; }
    public int Kill { get; set; }
    public float TimeDeath { get; set; }

    STATE state;
    public STATE State
    {
        get { return state; }
        set
        {
            state = value;
            if (state == STATE.IDLE || state == STATE.MOVE || state == STATE.DEATH)
            {
                anim.Play(state.ToString().ToLower());
            }
        }
    }

    public virtual void Init()
    {
        gameObject.tag = "Hero";
        level = Constant.GetHeroLevel(heroType);
        exp = Constant.GetHeroExp(heroType);
        data = GameData.GetInstance().heroDic[heroType.ToString()];
        body.Init(gameObject, GetDamage(), data.fireRate, data.GetHealth(level), data.velocity, data.GetArmor(level));
        State = STATE.IDLE;
        IsInit = true;
    }

    void Update()
    {
        if (IsInit)
        {
            DoUpdate();
        }
    }

    public virtual void DoUpdate()
    {
        timeAttack += Time.deltaTime;
        // Targets are kept through an attack or skill, whose clip events still aim at them.
        if (State == STATE.IDLE || State == STATE.MOVE)
        {
            FindTarget();
        }
        switch (State)
        {
            case STATE.IDLE:
                OnIdleUpdate();
                if (State == STATE.IDLE && rangeTarget != null && timeAttack >= data.fireRate)
                {
                    timeAttack = 0;
                    StartAttackRange();
                }
                break;
            case STATE.MOVE: OnMoveUpdate(); break;
            case STATE.ATTACK: OnAttackUpdate(); break;
            case STATE.SKILL1: OnSkill1Update(); break;
            case STATE.SKILL2: OnSkill2Update(); break;
            case STATE.SKILL3: OnSkill3Update(); break;
            case STATE.SKILL4: OnSkill4Update(); break;
            case STATE.SKILL5: OnSkill5Update(); break;
            case STATE.DEATH: OnDeathUpdate(); break;
        }
    }

    /// <summary>
    /// Keeps _target (the enemy it blocks) while alive and in range, else blocks the first free one;
    /// subTarget is another enemy in range; rangeTarget is the one shot.
    /// </summary>
    void FindTarget()
    {
        EnemyBase.FindTargets(body, model.position, data.range, ref _target, out subTarget);
        rangeTarget = _target != null ? _target : subTarget;
    }

    public virtual void OnIdleUpdate()
    {
        if (Vector2.Distance(model.position, targetPoint.position) > 0.05f)
        {
            State = STATE.MOVE;
        }
    }

    public virtual void OnMoveUpdate()
    {
        model.position = Vector3.MoveTowards(model.position, targetPoint.position, data.velocity * Time.deltaTime);
        if (model.position == targetPoint.position)
        {
            State = STATE.IDLE;
        }
    }

    protected virtual void StartAttackRange()
    {
        anim.Play("attack", 0, 0);
        State = STATE.ATTACK;
    }

    /// <summary>
    /// Event of the "attack" clip; each hero fires its own shot after this.
    /// </summary>
    public virtual void AttackRange()
    {
    }

    public virtual void OnAttackUpdate()
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {
            State = STATE.IDLE;
        }
    }

    public virtual void OnSkill1Update() { }
    public virtual void OnSkill2Update() { }
    public virtual void OnSkill3Update() { }
    public virtual void OnSkill4Update() { }
    public virtual void OnSkill5Update() { }

    public virtual void OnDeathUpdate()
    {
        TimeDeath += Time.deltaTime;
        if (TimeDeath >= 15)
        {
            body.Revive();
            State = STATE.IDLE;
        }
    }

    public virtual int GetDamage()
    {
        return data.GetDamage(level);
    }

    /// <summary>
    /// Sent by UnitBody whenever the hero's body is hit.
    /// </summary>
    void OnAttacked()
    {
        if (body.Health <= 0 && State != STATE.DEATH)
        {
            if (_target != null)
            {
                _target.SetTarget(null);
                _target = null;
            }
            TimeDeath = 0;
            State = STATE.DEATH;
        }
    }

    /// <summary>
    /// Called by the enemy this hero's body killed; exp counts double while the exp item is on.
    /// </summary>
    public void OnKill(int exp)
    {
        Kill++;
        if (ButtonGameItem.instance.isExpBuff)
        {
            exp *= 2;
        }
        ExpAcquire += exp;
        this.exp += exp;
        while (this.exp >= Constant.GetNextExperianceLevel(level))
        {
            this.exp -= Constant.GetNextExperianceLevel(level);
            level++;
            Constant.SetHeroLevel(heroType, level);
            if (OnLevelUp != null)
            {
                OnLevelUp();
            }
        }
        Constant.SetHeroExp(heroType, this.exp);
        if (OnExpGain != null)
        {
            OnExpGain();
        }
    }

    public void Select()
    {
        GameManager.instance.ChangeSelectedUI(gameObject);
        EasyTouch.On_SimpleTap += OnTap;
    }

    public void Deselect()
    {
        EasyTouch.On_SimpleTap -= OnTap;
        if (OnDeselect != null)
        {
            OnDeselect();
        }
    }

    void OnDisable()
    {
        Deselect();
    }

    void OnTap(Gesture gesture)
    {
        // A tap that selected another UI (a slot) in the same frame is not a walk.
        if (GameManager.instance.GetSelectedUI() != gameObject)
        {
            return;
        }
        Vector3 pos = Camera.main.ScreenToWorldPoint(gesture.position);
        pos.z = 0;
        targetPoint.position = pos;
        Deselect();
    }
}
