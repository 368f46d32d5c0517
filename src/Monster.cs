/*
 * Drives a monster's Animator from one-shot requests: a public start method stores one pending
 * request, the next Update turns it into an Animator bool that stays true for that frame only, and
 * the request falls back to Idle. Update also times the current state. After AttackHitTime seconds
 * in Attack or Special, IsAnimationAttackHit reports true. After DeathDestroyTime seconds in
 * Death, the object is destroyed.
 */
using UnityEngine;

public class Monster : MonoBehaviour {

	public enum MonsterAnm
	{
		Idle,
		Run,
		Attack,
		Special,
		Wound,
		Death
	}
	
	private Animator anm;
	private AnimatorStateInfo anmState;
	private bool attack,special,damage,death;
	private float timer;
	
	public float AttackHitTime = 0.21f;
	private MonsterAnm monsterAnm;
	private bool attackHitFlg;
	
	public float DeathDestroyTime = 1.40f;
	
	void anmInit() {
		anm = GetComponent<Animator>();
		monsterAnm = MonsterAnm.Idle;
		timer = 0;
		attackHitFlg = false;
	}
	
	void Start ()
	{
		anmInit();
		
	}

	void Update ()
	{
		//animation control
		//get be playing animation
		anmState = anm.GetCurrentAnimatorStateInfo(0);
		// The timer runs only while Attack, Special or Death plays, and any other state resets it
		// and the hit flag. With 0.21 at 60 fps (about 0.0167 s a frame), the flag turns on in the
		// 13th frame, since 12 frames give 0.200 and 13 give 0.217.
		if (anmState.IsName("Base Layer.Special") || anmState.IsName("Base Layer.Attack")) {
			timer += Time.deltaTime;
			if (timer>AttackHitTime && !attackHitFlg) {
				attackHitFlg = true;
			}
		} else if (anmState.IsName("Base Layer.Death")) {
			timer += Time.deltaTime;
			if (timer>DeathDestroyTime) {
				Destroy(gameObject);
			}
		} else {
			timer = 0;
			attackHitFlg = false;
		}

		
		//reset animation flag
		resetAnmFlg();

		//animation request process
		if (monsterAnm != MonsterAnm.Idle) {
			switch (monsterAnm) {
				case MonsterAnm.Attack:
					attack = true;
					monsterAnm = MonsterAnm.Idle;
				break;
				case MonsterAnm.Special:
					special = true;
					monsterAnm = MonsterAnm.Idle;
				break;
				case MonsterAnm.Wound:
					damage = true;
					monsterAnm = MonsterAnm.Idle;
				break;
				case MonsterAnm.Death:
					death = true;
					timer = 0;
					monsterAnm = MonsterAnm.Idle;
				break;
				default:
					monsterAnm = MonsterAnm.Idle;
				break;
			}
		}
		
		//set animation to pixelanimation 
		setAnimation();
	}

	/// <summary>
	/// Called every Update before requests are read, so a bool stays true in the Animator for just
	/// the one frame after its request.
	/// </summary>
	void resetAnmFlg() {
		attack = false;
		special = false;
		damage = false;
		death = false;
	}
	
	void setAnimation()
	{
		anm.SetBool("Attack", attack);
		anm.SetBool("Special", special);
		anm.SetBool("Damage", damage);
		anm.SetBool("Death", death);
	}
	
	/// <summary>
	/// Only one pending request is held, so a later start call before the next Update replaces an
	/// earlier one.
	/// </summary>
	public void AttackStart()
	{
		monsterAnm = MonsterAnm.Attack;
	}
	public void SpecialStart()
	{
		monsterAnm = MonsterAnm.Special;
	}
	public void DamageStart()
	{
		monsterAnm = MonsterAnm.Wound;
	}
	public void DeathStart()
	{
		monsterAnm = MonsterAnm.Death;
	}
	
	public bool IsAnimationAttackHit() {
		return attackHitFlg;
	}
}
