/*
 * Tracks one unit's health, armor and timed status effects, and turns incoming hits into health
 * changes. A spawner calls Init to set the stats, register the body in the static listBody and
 * reset effect visuals. The Init* methods add flags to listEffect, Update advances each flag's
 * timer every frame and drops it when done, and TakeDamage reads the flags to scale or block
 * damage. Every health change goes through the Health property, which clamps the value, resizes
 * the bar and raises OnChangeHeart. A controller tagged Hero is told of hits through
 * SendMessage("OnAttacked").
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitBody : MonoBehaviour {
	/// <summary>
	/// Shared registry of initialized bodies. Init adds without a duplicate check and OnDisable or
	/// OnDestroy removes one entry, so a body should be disabled before it is initialized again.
	/// </summary>
	public static List<UnitBody> listBody;

	public System.Action OnChangeHeart;

    public GameObject controller;

	/// <summary>
	/// Active effect flags. The Init* methods keep each flag at most once, Update ticks them, and
	/// TakeDamage and CalculateDamage read them.
	/// </summary>
	public List<Constant.EFFECTS> listEffect;
    public GameObject poisonEff;
	public GameObject stunEff;
	public GameObject bleedEff;
	public GameObject flameEff;
	public GameObject frozenEff;
	public GameObject armorBreakEff;
	public GameObject shiekdEff;

    public Transform healthBar;

	float reflectDamage = 0;

	int health;
	public bool canRengeration=true;
    [System.NonSerialized]
    public int damage;
    [System.NonSerialized]
    public float fireRate;
    [System.NonSerialized]
    public int healthMax;
    [System.NonSerialized]
    public float armor;
	[System.NonSerialized]
	public float speed;
	[System.NonSerialized]
	public float evasion;
	/// <summary>
	/// Chance that a hit heals instead of harming; it is rolled only when above zero.
	/// </summary>
	[System.NonSerialized]
	public float damageExchance;

	float timePoison;
	float timeStun;
	float timeBleed;
	float timeFlame;
	float timeFrozen;
	/// <summary>
	/// Seconds since the last TakeDamage call; Update starts healing once this passes 11.
	/// </summary>
	float timeReneration;
	float timeDoubleHit;
	float timeArmorDestroy;
    float timeBuff;
    float timeShield;
    
    /// <summary>
    /// Leftover fraction of a second between poison ticks, so ticks stay one second apart whatever
    /// the frame rate.
    /// </summary>
    float timePoisonCount;
    int poisonDamage;

    float timeBleedCount;
    public int Health { get {return health; } 
		set { 
			// The comparison uses the raw value, so an out-of-range value that clamps back to the
			// current health still redraws the bar and raises OnChangeHeart. For example, health
			// 100 of 100 set to 150 stays 100 but fires the event.
			if (health != value) {
				health = Mathf.Min (value, healthMax);
				health = Mathf.Max (0, health);
                // Bar width is the health fraction, e.g. 30 of 120 gives an x scale of 0.25.
                healthBar.localScale = new Vector3(Mathf.Max(0, (float)health / healthMax), 1,1);
                if (OnChangeHeart!= null) {
					OnChangeHeart ();
				}
			}
		} 
	}
	/// <summary>
	/// Fraction of each hit's damage sent back to the attacker in TakeDamage; zero turns reflection
	/// off.
	/// </summary>
	public float ReflectDamage{ 
		get {
			return reflectDamage;
		} 
		set {
			reflectDamage = value;
		}
	}

	// Use this for initialization
	public void Init (GameObject control, int _damage, float _fireRate, int _healthMax, float _speed, float _armor)
    {
        controller = control;
		if (listBody == null) {
			listBody = new List<UnitBody> ();
		}
		listBody.Add (this);
		damage = _damage;
        fireRate = _fireRate;
        // healthMax must be assigned before Health, because the setter clamps to it and divides by
        // it.
        healthMax = _healthMax;
		Health = healthMax;
		speed = _speed;
        armor = _armor;
		healthBar.localScale = new Vector3(1, 1,1);
		healthBar.parent.gameObject.SetActive (true);

		if (listEffect == null) {
			listEffect = new List<Constant.EFFECTS> ();
		}
		// Effects from a previous life are dropped, and the pooled armor-break and shield visuals
		// go back to the Effects pool.
		listEffect.Clear ();

		if (armorBreakEff != null) {
			MyPool.DespawnObj ("Effects", armorBreakEff.transform);
			armorBreakEff.SetActive (false);
			armorBreakEff = null;
		}
		if (shiekdEff != null) {
			MyPool.DespawnObj ("Effects", shiekdEff.transform);
			shiekdEff.SetActive (false);
			shiekdEff = null;
		}

		poisonEff.SetActive (false);
		stunEff.SetActive (false);
		bleedEff.SetActive (false);

		flameEff.SetActive (false);
		frozenEff.SetActive (false);

		timeReneration = 0;
		timeDoubleHit = 0;
		timeArmorDestroy = 0;
        timeBuff = 0;
        buffValue = 0;
        timeShield = 0;
		timeFrozen = 0;
	}

	void OnDisable(){
		if (listBody != null && listBody.Contains (this)) {
			listBody.Remove (this);
		}
        // The buff visual is returned to the pool here rather than in Init, so it does not stay
        // attached to a disabled body.
        if (buffEff != null) {
            MyPool.DespawnObj("Effects", buffEff);
            buffEff = null;
        }
	}

	void OnDestroy(){
		if (listBody != null && listBody.Contains (this)) {
			listBody.Remove (this);
		}
	}

	public void Revive(){
		Health = healthMax;
		healthBar.localScale = new Vector3(1, 1,1);
		healthBar.parent.gameObject.SetActive (true);
	}

	/// <summary>
	/// Zeroes health regardless of armor, shield or evasion, hides the bar, and notifies a Hero
	/// controller like a normal hit.
	/// </summary>
	public void InstantKill(UnitBody fromBody = null){
		Health = 0;
		if (Health <= 0) {
			Health = 0;
			healthBar.parent.gameObject.SetActive (false);
		}
        if (controller.tag == "Hero") {
            controller.SendMessage("OnAttacked");
        }
	}

	public void TakeDamage (int damage, float ignoreArmor = 0, UnitBody fromBody = null){
		// Every call restarts the regeneration delay, even a miss or a shielded hit.
		timeReneration = 0;

		// An evaded hit shows a MISS text and skips everything after it, including reflection and
		// the Hero notification.
		if (Constant.HasChance (evasion)) {
			SoundText txt = MyPool.SpawnObj ("Effects", "SoundText", transform.position + Vector3.up * 0.5f, Quaternion.identity).GetComponent<SoundText> ();
			txt.Init (SoundText.TEXT.MISS, transform.position + Vector3.up * 0.5f);
			return;
		}

		if (listEffect.Contains (Constant.EFFECTS.SHIELD)) {
			return;
		}

		if (listEffect.Contains (Constant.EFFECTS.DOUBLE_HIT)) {
			damage *= 2;
		}
        // Armor plus buffValue is capped at 1, halved under poison, reduced by ignoreArmor, and
        // dropped to zero under armor break or freeze. E.g. armor 0.4, buff 0.2, poisoned,
        // ignoreArmor 0.5 gives 0.6, then 0.3, then 0.15, so 100 damage deals 85, or 170 under
        // double hit.
        float tmpArmor = Mathf.Min(1,armor + buffValue);
        if (listEffect.Contains (Constant.EFFECTS.POISON)) {
			tmpArmor = tmpArmor / 2;
		}
        float tmpArmor1 = tmpArmor * (1 - ignoreArmor);
		if (listEffect.Contains (Constant.EFFECTS.ARMOR_DESTROY) || listEffect.Contains (Constant.EFFECTS.FREEZE)) {
			tmpArmor1 = 0;
		}
        int dame = Mathf.FloorToInt(damage * (1 - tmpArmor1));
		if (damageExchance > 0 && Constant.HasChance (damageExchance)) {
			Health += dame;
		} else {
			Health -= dame;
		}
		if (Health <=0){
			Health = 0;
			healthBar.parent.gameObject.SetActive (false);
		}
		// Reflection uses the damage after doubling but before armor. It passes no attacker, so
		// the reflected hit cannot bounce back.
		if (fromBody != null && ReflectDamage > 0) {
			fromBody.TakeDamage ((int)(damage * ReflectDamage));
		}
		if (controller.tag == "Hero") {
			controller.SendMessage ("OnAttacked");
		}
	}

	/// <summary>
	/// Predicts a hit with the same formula without changing health. Evasion is rolled anew, so the
	/// result may differ from a later TakeDamage, and damageExchance is not considered.
	/// </summary>
	public int CalculateDamage(int damage, float ignoreArmor){
		if (Constant.HasChance (evasion)) {
			return 0;
		}

		if (listEffect.Contains (Constant.EFFECTS.SHIELD)) {
			return 0;
		}

		if (listEffect.Contains (Constant.EFFECTS.DOUBLE_HIT)) {
			damage *= 2;
		}
        float tmpArmor = Mathf.Min(1,armor + buffValue);
        if (listEffect.Contains (Constant.EFFECTS.POISON)) {
			tmpArmor = tmpArmor / 2;
		}
        float tmpArmor1 = tmpArmor * (1 - ignoreArmor);
		if (listEffect.Contains (Constant.EFFECTS.ARMOR_DESTROY) || listEffect.Contains (Constant.EFFECTS.FREEZE)) {
			tmpArmor1 = 0;
		}
		return Mathf.FloorToInt(damage * (1 - tmpArmor1));
	}
    void Update () {
        // Once more than 11 seconds pass without a TakeDamage call, a living, damaged unit heals a
        // fifth of its max health. Subtracting one second means the next heal comes about a second
        // later, until full or hit again. At health 0 it never regenerates.
        if(canRengeration && Health < healthMax)  {
            if(Health > 0)  {
                timeReneration += Time.deltaTime;
                if(timeReneration > 10 && timeReneration > 11)  {
                    timeReneration--;
                    // Integer division, e.g. healthMax 103 heals 20 per step.
                    Health = Mathf.Min(healthMax, Health + healthMax / 5);
                }
            }
        }
        for (int i = 0; i < listEffect.Count; i++) {
            switch(listEffect[i])  {
                case Constant.EFFECTS.POISON:
                    Poison();
                    break;
                case Constant.EFFECTS.DOUBLE_HIT:
                    DoubleHit();
                    break;
                case Constant.EFFECTS.ARMOR_DESTROY: 
                    // The armor-break visual is spawned on the first frame the flag is seen. The
                    // effect lasts 5 seconds from the latest InitArmorDestroy.
                    if(armorBreakEff == null)  {
                        armorBreakEff = MyPool.SpawnObj("Effects", "Eff_ArmorDestroy", transform).gameObject;
                        armorBreakEff.transform.localPosition = Vector3.zero + Vector3.up * 0.1f;
                    }
                    timeArmorDestroy += Time.deltaTime;
                    if (timeArmorDestroy > 5) {
                        listEffect.Remove(Constant.EFFECTS.ARMOR_DESTROY);
                        timeArmorDestroy = 0;
                        if (armorBreakEff != null) {
                            MyPool.DespawnObj("Effects", armorBreakEff.transform);
                            armorBreakEff = null;
                        }
                    }
                    break;
                case Constant.EFFECTS.BURN:
                    Burn();
                    break;
                case Constant.EFFECTS.FREEZE:
                    // Counts down from the time InitFreeze set. While frozen, TakeDamage ignores
                    // armor.
                    timeFrozen -= Time.deltaTime;
                    frozenEff.SetActive(true);
                    if (timeFrozen <= 0) {
                        listEffect.Remove(Constant.EFFECTS.FREEZE);
                        timeFrozen = 0;
                        frozenEff.SetActive(false);
                    }
                    break;
                case Constant.EFFECTS.BLEED:
                    Bleed();
                    break;
                case Constant.EFFECTS.DAMAGE_UP:
                    // When the time runs out, the visual is despawned and buffValue returns to
                    // zero; TakeDamage adds buffValue to armor.
                    timeBuff -= Time.deltaTime;
                    if(timeBuff <= 0) {
                        MyPool.DespawnObj("Effects", buffEff);
                        buffEff = null;
                        listEffect.Remove(Constant.EFFECTS.DAMAGE_UP);
                        buffValue = 0;
                    }
                    break;
                case Constant.EFFECTS.SHIELD:
                    // The shield blocks every TakeDamage call for 5 seconds from its first
                    // application.
                    timeShield -= Time.deltaTime;
                    if (timeShield <= 0)  {
                        MyPool.DespawnObj("Effects", shiekdEff.transform);
                        shiekdEff = null;
                        listEffect.Remove(Constant.EFFECTS.SHIELD);
                        timeShield = 0;
                    }
                    break;
            }
        }
    }

	/// <summary>
	/// Removes only the freeze; other effects keep running.
	/// </summary>
	public void ClearEffects(){
		if (listEffect.Contains (Constant.EFFECTS.FREEZE)) {
			listEffect.Remove (Constant.EFFECTS.FREEZE);
			timeFrozen = 0;
			frozenEff.SetActive (false);
		}
	}

	/// <summary>
	/// Lasts 3 seconds from the latest InitBleed and deals 2% of max health, rounded, each full
	/// second with armor fully ignored; e.g. healthMax 500 gives 10 per tick. Each tick still
	/// passes through evasion, shield, double hit and damageExchance.
	/// </summary>
	void Bleed(){ 
		timeBleed += Time.deltaTime;
        timeBleedCount += Time.deltaTime;
        if (timeBleedCount > 1) {
            timeBleedCount--;
            TakeDamage(Mathf.RoundToInt(healthMax * .02f), 1);
        }
        if (timeBleed >= 3) {
			listEffect.Remove (Constant.EFFECTS.BLEED);
			timeBleed = 0;
            timeBleedCount = 0;
            bleedEff.SetActive (false);
		}
	}
	/// <summary>
	/// Only shows the flame visual for 0.3 seconds; it deals no damage itself.
	/// </summary>
	void Burn(){
		flameEff.SetActive (true);
		timeFlame += Time.deltaTime;
		if (timeFlame > 0.3f) {
			listEffect.Remove (Constant.EFFECTS.BURN);
			timeFlame = 0;
			flameEff.SetActive (false);
		}
	}
	/// <summary>
	/// Keeps the doubled-damage window open for 0.2 seconds after InitDoubleDamageTake.
	/// </summary>
	void DoubleHit(){
		timeDoubleHit += Time.deltaTime;
		if (timeDoubleHit > 0.2f) {
			listEffect.Remove (Constant.EFFECTS.DOUBLE_HIT);
			timeDoubleHit = 0;
		}
	}

	/// <summary>
	/// A new poison replaces the damage and remaining time of a running one, even a longer one.
	/// </summary>
	public void InitPoison(int _poisonDamage, float time){
		poisonDamage = _poisonDamage;
		timePoison = time;
		if (!listEffect.Contains (Constant.EFFECTS.POISON)) {
			listEffect.Add (Constant.EFFECTS.POISON);
		}
	}

	/// <summary>
	/// Deals poisonDamage each full second while time remains, and removes the flag on the first
	/// frame after time runs out. While poisoned, TakeDamage also halves armor.
	/// </summary>
	protected virtual void Poison() {
		poisonEff.SetActive (timePoison > 0);
        if (timePoison > 0)  {
            timePoison -= Time.deltaTime;
            timePoisonCount += Time.deltaTime;
            if (timePoisonCount >= 1)  {
                timePoisonCount--;
                TakeDamage(poisonDamage, 0);
            }
        } else if(listEffect.Contains(Constant.EFFECTS.POISON))  {
            listEffect.Remove(Constant.EFFECTS.POISON);
        }
    }

	public bool IsPoison(){
		return listEffect.Contains(Constant.EFFECTS.POISON);
	}

	public void Regeneration(){

	}

	public void InitDoubleDamageTake(){
		if (!listEffect.Contains(Constant.EFFECTS.DOUBLE_HIT)) {
			listEffect.Add (Constant.EFFECTS.DOUBLE_HIT);
		}
		timeDoubleHit = 0;
	}

	public void InitArmorDestroy() {
        if (!listEffect.Contains(Constant.EFFECTS.ARMOR_DESTROY)) {
            listEffect.Add(Constant.EFFECTS.ARMOR_DESTROY);
        }
        timeArmorDestroy = 0;
	}

	public void InitFire(){
		if (!listEffect.Contains(Constant.EFFECTS.BURN)) {
			listEffect.Add (Constant.EFFECTS.BURN);
		}
		timeFlame = 0;
	}
	public void InitFreeze(float pTime = 3){
		if (!listEffect.Contains(Constant.EFFECTS.FREEZE)) {
			listEffect.Add (Constant.EFFECTS.FREEZE);
		}
        // Keeps the longer of the new and the remaining freeze: 1 second left plus InitFreeze(3)
        // gives 3, but 4 left stays 4.
        timeFrozen = Mathf.Max(pTime, timeFrozen);
    }
	public void InitBleed(){
		if (!listEffect.Contains(Constant.EFFECTS.BLEED)) {
			listEffect.Add (Constant.EFFECTS.BLEED);
			bleedEff.SetActive (true);
		}
		timeBleed = 0;
	}

    Transform buffEff;
    public float buffValue;
    /// <summary>
    /// The value and visual are set only on the first application; repeat calls just restart the
    /// timer at pTime.
    /// </summary>
    public void InitBuff(int pTime, float value) {
        if (!listEffect.Contains(Constant.EFFECTS.DAMAGE_UP)) {
            listEffect.Add(Constant.EFFECTS.DAMAGE_UP);
            buffEff = MyPool.SpawnObj("Effects", "BuffZone", transform);
            buffEff.localPosition = Vector3.zero;
            buffValue = value;
        }
        timeBuff = pTime;
    }
    /// <summary>
    /// A repeat call while the shield is up neither restarts its 5 seconds nor spawns a second
    /// visual.
    /// </summary>
    public void InitShield() {
        if (!listEffect.Contains(Constant.EFFECTS.SHIELD)) {
            listEffect.Add(Constant.EFFECTS.SHIELD);
            shiekdEff = MyPool.SpawnObj("Effects", "Shield", transform).gameObject;
            shiekdEff.transform.position = transform.position + Vector3.up * .18f;
            timeShield = 5;
        }
    }

	public bool IsFreeze(){
		return listEffect.Contains (Constant.EFFECTS.FREEZE);
	}
}
