/*
 * Zombie enemy built on the base class's state, timers and animator, with a looping breath sound
 * and knockback handling. Each frame Update decays damage and cooldown, keeps a knocked-back
 * zombie from ending up behind walls, drops to Idle when sight is blocked, and steps through Idle,
 * Alert and Attack. In Alert it first turns in place with turn animations, then faces the target
 * with the move flag set, and attacks once in range. onDamage forces Alert and starts knockback,
 * which knockBackFinish ends.
 */
using UnityEngine;

public class ZombieController : EnemyController {
	
	/// <summary>
	/// Tracks whether the breath sound is playing, so that playGroan and stopGroan each start or
	/// stop it only once.
	/// </summary>
	bool groaning = false;
	bool knockingback = false;
	
	/// <summary>
	/// Last position from which the target was seen with a clear ray; it is restored if knockback
	/// pushes the zombie to where a non-player object blocks the view.
	/// </summary>
	Vector3 tempPos;
	
	// Use this for initialization
	public override void Start () {
		base.Start();
	}
	
	public override void OnEnable () {
		base.OnEnable();
		groaning = false;
		if(ani!=null)
		{
			ani.SetBool("turnLeft",false);
			ani.SetBool("turnRight",false);
			ani.SetBool("move",false);
		}
	}
	
	public override void OnDisable ()
	{
		base.OnDisable();
		stopGroan();
	}
	
	void checkInWall()
	{
		Vector3 targetPos = target.transform.position;
		float distance = Vector3.Distance(transform.position,targetPos);
		
		Ray ray = new Ray(transform.position + Vector3.up,targetPos - transform.position);
		RaycastHit hit;
		
		// If the ray hits nothing, tempPos is not updated and the current position is kept.
		if(Physics.Raycast(ray,out hit, distance, mask))
		{
			if(hit.transform.tag!="Player")
			{
				transform.position = tempPos;
			}
			else
				tempPos = transform.position;
		}
	}
	
	void knockBackFinish()
	{
		knockingback = false;
	}
	
	// Update is called once per frame
	public override void Update () {
		if(state == enemyState.Dead)
			return;
		
		base.Update();
		
		if(knockingback)
		{
			checkInWall();
		}
		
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
		if(Physics.Raycast(ray,out hit, distance, mask))
		{
			if(hit.transform.tag!="Player")
			{
				state = enemyState.Idle;
				ani.SetBool("turnLeft",false);
				ani.SetBool("turnRight",false);
				ani.SetBool("move",false);
				playGroan();
				return;
			}
		}
		
		switch (state)
		{
		case enemyState.Idle:
			ani.SetBool("turnLeft",false);
			ani.SetBool("turnRight",false);
			ani.SetBool("move",false);
			playGroan();
			if(distance <= alertRange && coolingDown <= 0)
			{
				state = enemyState.Alert;
			}
			break;
		case enemyState.Alert:
			if(!checkAlert())
			{
				stopGroan();
				ani.Play("attack");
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
	
	bool checkAlert()
	{
		Vector3 targetPos = target.transform.position;
		Vector3 relevantPos = targetPos - transform.position ;
		float distance = Vector3.Distance(transform.position,targetPos);
		
		float angle = Vector3.Angle(relevantPos,transform.forward);
		// Beyond 45 degrees from its facing, the zombie turns instead of moving. An angle above 45
		// degrees from its right side means the target is on the left; a target directly to the
		// left gives 180 degrees.
		if(angle > 45)
		{
			angle = Vector3.Angle(relevantPos,transform.right);
			ani.SetBool("turnLeft",angle > 45);
			ani.SetBool("turnRight",!(angle > 45));
			ani.SetBool("move",false);
			if(ani.GetCurrentAnimatorStateInfo(0).IsName("idle"))
			{
				if(angle > 45)
					ani.Play ("turn_left");
				else
					ani.Play ("turn_right");
			}
			return true;
		}
		if(distance > attackRange)
		{
			ani.SetBool("turnLeft",false);
			ani.SetBool("turnRight",false);
			ani.SetBool("move",true);
			Quaternion newRotation = Quaternion.LookRotation (relevantPos);
			// Rotation snaps straight to the target here rather than turning gradually; position
			// is not changed in this method.
			transform.rotation = newRotation;
			
			if(ani.GetCurrentAnimatorStateInfo(0).IsName("idle"))
				ani.Play ("move");
			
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
			stopGroan();
			playDie();
			return;
		}
		
		if(state==enemyState.Idle && coolingDown <= 0)
			state = enemyState.Alert;
		// Both stagger paths record tempPos and set knockingback, so checkInWall falls back to the
		// position at the moment of the hit.
		if(dmgReceiving >= bigDmg)
		{
			dmgReceiving = 0;
			coolingDown = 0;
			state = enemyState.Alert;
			knocked = false;
			knockingback = true;
			tempPos = transform.position;
			ani.Play("heavyDamage");
			checkAlert();
		}
		else
			if(dmgReceiving >= smallDmg && !knocked)
		{
			knocked = true;
			coolingDown = 0;
			state = enemyState.Alert;
			knockingback = true;
			tempPos = transform.position;
			ani.Play("lightDamage");
			checkAlert();
		}
	}
	
	private void playGroan()
	{
		if(!groaning)
		{
			groaning = true;
			DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform("zombieBreath",transform);
		}
	}
	
	private void stopGroan()
	{
		if(groaning)
		{
			groaning = false;
			DarkTonic.MasterAudio.MasterAudio.StopSoundGroupOfTransform(transform, "zombieBreath");
		}
	}
	
	public void playDie()
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform("zombieDeath",transform);
	}
	
	public void attackSound()
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform("zombieBeat",transform);
	}
	
	public void soundBeforeAttack()
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform("zombieVoice2",transform);
	}
}
