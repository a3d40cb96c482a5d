/*
 * Melee enemy built on the base class's state, timers and animator. Update decays accumulated
 * damage and the attack cooldown, drops to Idle when a non-player object blocks sight of the
 * target, then steps through Idle, Alert and Attack. In Alert it turns gradually toward the
 * target, walks until within attackRange, then plays one of two attacks. onDamage can interrupt
 * this by forcing Alert with a damage animation.
 */
using UnityEngine;

public class PoliceController : EnemyController {
	
	bool rotating = false;
	
	// Use this for initialization
	public override void Start () {
		base.Start();
	}
	
	public override void OnEnable () {
		base.OnEnable();
		rotating = false;
	}
	
	// Update is called once per frame
	public override void Update () {
		if(state == enemyState.Dead)
			return;
		
		base.Update();
		
		// Accumulated damage drains at knockRecoverSpeed per second; once it falls below smallDmg,
		// another light hit can stagger again.
		if(dmgReceiving > 0)
		{
			dmgReceiving -= knockRecoverSpeed * Time.deltaTime;
			if(dmgReceiving < 0)
				dmgReceiving = 0;
			if(dmgReceiving < smallDmg)
				knocked = false;
		}
		
		if(coolingDown > 0)
		{
			coolingDown -= Time.deltaTime;
			if(coolingDown <= 0)
			{
				coolingDown = 0;
				if(state == enemyState.Attack)
					state = enemyState.Idle;
			}
		}
		
		if(target == null)
		{
			return;
		}
		
		Vector3 targetPos = target.transform.position;
		float distance = Vector3.Distance(transform.position,targetPos);
		Ray ray = new Ray(transform.position + Vector3.up,targetPos - transform.position);
		RaycastHit hit;
		// The ray starts one unit above the pivot; a hit on anything not tagged Player, closer
		// than the target, means sight is blocked.
		if(Physics.Raycast(ray,out hit, distance, mask))
		{
			if(hit.transform.tag!="Player")
			{
				state = enemyState.Idle;
				ani.SetTrigger("idle");
				return;
			}
		}
		
		switch (state)
		{
		case enemyState.Idle:
			// During cooldown the enemy still turns to face the target but does not advance; it
			// enters Alert only after the cooldown ends.
			if(coolingDown > 0)
				checkRotation();
			if(distance <= alertRange && coolingDown <= 0)
				state = enemyState.Alert;
			break;
		case enemyState.Alert:
			checkRotation();
			if(!checkAlert())
			{
				if(Random.Range(0,2) > 0)
					ani.Play("attack");
				else
					ani.Play("heavyAttack");
				state = enemyState.Attack;
			}
			break;
		case enemyState.Attack:
			if(coolingDown <= 0)
			{
				coolingDown = attackInterval;
			}
			break;
		}
	}
	
	void attackFinish()
	{
		state = enemyState.Idle;
	}
	
	public void playFootStep()
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform("footStep2",transform);
	}
	
	public void attackSound()
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform("swing",transform);
	}
	
	public void soundBeforeAttack()
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform("Burp1", transform);
	}
	
	void playDamage()
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform("Burp2", transform);
	}
	
	void playDie()
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform("Burp3", transform);
	}
	
	bool checkRotation()
	{
		Vector3 targetPos = target.transform.position;
		Vector3 relevantPos = targetPos - transform.position ;
		relevantPos = new Vector3(relevantPos.x, 0, relevantPos.z);
		float angle = Vector3.Angle(relevantPos,transform.forward);
		rotating = false;
		// The angle is measured on the horizontal plane, and within 1 degree no turn happens;
		// otherwise each frame Slerp covers a Time.deltaTime times rotateSpeed share of the
		// remaining turn.
		if(angle > 1)
		{
			Quaternion newRotation = Quaternion.LookRotation (relevantPos);
			transform.rotation = Quaternion.Slerp (transform.rotation,newRotation,Time.deltaTime * rotateSpeed);
			if(ani.GetCurrentAnimatorStateInfo(0).IsName("idle"))
				ani.Play ("move");
			rotating = true;
			return true;
		}
		return false;
	}
	
	bool checkAlert()
	{
		Vector3 targetPos = target.transform.position;
		float distance = Vector3.Distance(transform.position,targetPos);
		
		if(distance > attackRange)
		{
			if(ani.GetCurrentAnimatorStateInfo(0).IsName("idle"))
				ani.Play ("move");
			
			if(ani.GetCurrentAnimatorStateInfo(0).IsName("move"))
				transform.position += transform.forward * walkingSpeed * Time.deltaTime;
			return true;
		}
		return false;
	}
	
	public override void onDamage(float damage)
	{
		hitPoint = (int)(hitPoint - damage);
		
		dmgReceiving += damage;
		
		if(hitPoint <= 0)
		{
			onDead();
			playDie();
			return;
		}
		
		if(state==enemyState.Idle && coolingDown <= 0)
			state = enemyState.Alert;
		// A big hit clears accumulated damage and the knocked flag, so a heavy stagger always
		// plays; a light stagger plays only once until damage decays below smallDmg.
		if(dmgReceiving >= bigDmg)
		{
			dmgReceiving = 0;
			coolingDown = 0;
			state = enemyState.Alert;
			knocked = false;
			playDamage();
			ani.Play("heavyDamage");
			checkAlert();
		}
		else
			if(dmgReceiving >= smallDmg && !knocked)
		{
			knocked = true;
			coolingDown = 0;
			state = enemyState.Alert;
			playDamage();
			ani.Play("lightDamage");
			checkAlert();
		}
	}
}
