using UnityEngine;

public enum enemyState { Idle, Alert, Attack, Dead }

public enum DamagePart { Body, Head }

/// <summary>
/// Base of the enemies: the fields they share, radar registration and death.
/// </summary>
public class EnemyController : MonoBehaviour {
	public enemyState state;
	public GameObject target;
	public Animator ani;
	// Layers the line-of-sight ray hits.
	public int mask = ~0;

	public int hitPoint;
	public int maxHitPoint = 100;
	public int damage = 10;
	public DamagePart dmgPart;

	// Damage taken lately; it drains at knockRecoverSpeed and knocks the enemy past smallDmg and bigDmg.
	public float dmgReceiving;
	public float knockRecoverSpeed = 10f;
	public float smallDmg = 20f;
	public float bigDmg = 50f;
	public bool knocked;

	public float coolingDown;
	public float attackInterval = 2f;
	public float alertRange = 10f;
	public float attackRange = 1.5f;
	public float rotateSpeed = 5f;
	public float walkingSpeed = 1f;
	public float runningSpeed = 3f;

	public GameObject NormalHead;
	public GameObject BreakHead;

	public virtual void Start () {
		ani = GetComponent<Animator>();
		target = GameMain.Instance.getPlayer();
		MapComponent room = GetComponentInParent<MapComponent>();
		if (room != null)
			room.enemyRegister(gameObject);
	}

	public virtual void OnEnable () {
		hitPoint = maxHitPoint;
		state = enemyState.Idle;
		dmgReceiving = 0;
		coolingDown = 0;
		knocked = false;
		hudController.radarRegister(transform);
	}

	public virtual void OnDisable () {
	}

	public virtual void Update () {
	}

	/// <summary>
	/// Animation event of the attack: hits the target if it is still within attackRange.
	/// </summary>
	public virtual void doAttack () {
		if (Vector3.Distance(transform.position, target.transform.position) <= attackRange)
			target.BroadcastMessage("onDamage", damage, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void onDamage (float damage) {
	}

	protected void onDead () {
		state = enemyState.Dead;
		ani.Play("die");
		GameMain.Instance.zombieKilled++;
		hudController.radarRemove(transform);
	}

	/// <summary>
	/// Called when its room goes away: the radar dot is removed and the enemy put away.
	/// </summary>
	public void Release () {
		hudController.radarRemove(transform);
		gameObject.SetActive(false);
	}
}
