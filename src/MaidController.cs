/*
 * Runs one enemy through Idle, Alert and Attack states each frame on top of EnemyController's
 * fields and animator. Idle breathes and, while the attack cooldown runs, slides sideways while
 * turning to the target; Alert turns and walks or runs until within attackRange, then plays the
 * attack. Hits can knock it back into Alert, and falling to angryHp starts a single scream that
 * blocks movement and damage until endScream, after which it runs, slides faster and deals 1.5
 * times damage. The breathing loop is guarded by a flag so only one instance of it plays.
 */
using UnityEngine;

public class MaidController : EnemyController
{
    public GameObject[] hats;
    public GameObject[] weapons;
    private bool rotating = false;
    /// <summary>
    /// Zero means unset; Start then derives it from maxHitPoint.
    /// </summary>
    private int angryHp;
    private bool angryMode = false;
    /// <summary>
    /// While true, Update stops after the timers and onDamage ignores every hit.
    /// </summary>
    private bool screaming = false;
    private bool sliding = false;
    private bool breathing = false;
    /// <summary>
    /// Re-rolled each time an attack starts its cooldown, and read by doSlide.
    /// </summary>
    private bool slideLeft = true;

    public override void Start()
    {
        base.Start();
        // Half of maxHitPoint, truncated: 100 gives 50, 25 gives 12.
        if (angryHp == 0)
        {
            angryHp = (int)(maxHitPoint * 0.5);
        }
        // Needs at least one hat and one weapon, since the integer Random.Range picks an index
        // below the length.
        int idx = Random.Range(0, hats.Length);
        hats[idx].SetActive(true);
        idx = Random.Range(0, weapons.Length);
        weapons[idx].SetActive(true);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Every enable clears the mood and movement flags and restores the intact head, so the
        // instance starts calm and unbroken.
        screaming = false;
        angryMode = false;
        rotating = false;
        sliding = false;
        breathing = false;
        NormalHead.SetActive(true);
        BreakHead.SetActive(false);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // Stops the breathing loop so it does not keep playing on a disabled object.
        stopBreath();
    }

    public override void doAttack()
    {
        Vector3 targetPos = target.transform.position;
        float dist = Vector3.Distance(transform.position, targetPos);
        if (dist <= attackRange)
        {
            // Hits only if the target is still within attackRange; angry damage is multiplied by
            // 1.5 and truncated, e.g. 7 becomes 10.
            int dmg = (int)((angryMode) ? (damage * 1.5f) : damage);
            target.BroadcastMessage("onDamage", dmg, SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void Update()
    {
        // Dead instances skip everything, base.Update included.
        if (state == enemyState.Dead)
            return;
        base.Update();
        if (dmgReceiving > 0)
        {
            // Accumulated damage decays by knockRecoverSpeed per second down to 0; e.g. 15 with
            // speed 10 is 5 after one second. Falling below smallDmg re-enables the light
            // knockback.
            dmgReceiving -= knockRecoverSpeed * Time.deltaTime;
            if (dmgReceiving < 0)
            {
                dmgReceiving = 0;
            }
            if (dmgReceiving < smallDmg)
            {
                knocked = false;
            }
        }
        if (coolingDown > 0)
        {
            coolingDown -= Time.deltaTime;
            // When the cooldown expires, Attack falls back to Idle so the next cycle can start.
            if (coolingDown <= 0)
            {
                coolingDown = 0;
                if (state == enemyState.Attack)
                {
                    state = enemyState.Idle;
                }
            }
        }
        // During a scream only the decay and cooldown timers above run.
        if (target == null || screaming)
        {
            return;
        }
        Vector3 targetPos = target.transform.position;
        float dist = Vector3.Distance(transform.position, targetPos);
        // The ray starts one unit up; if anything in mask not tagged Player is hit before the
        // target distance, the enemy goes idle for this frame.
        Ray ray = new Ray(transform.position + Vector3.up, targetPos - transform.position);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, dist, mask))
        {
            if (hit.transform.tag != "Player")
            {
                state = enemyState.Idle;
                ani.SetTrigger("idle");
                playBreath();
                return;
            }
        }
        switch (state)
        {
            case enemyState.Idle:
                playBreath();
                // Sliding and facing happen only while cooldown is running; Alert is entered once
                // it has ended and the target is within alertRange.
                if (coolingDown > 0)
                {
                    doSlide();
                    checkRotation();
                }
                if (dist <= alertRange && coolingDown <= 0)
                {
                    state = enemyState.Alert;
                }
                break;
            case enemyState.Alert:
                checkRotation();
                // checkAlert returns false only inside attackRange, which starts the attack and
                // ends the breathing loop.
                if (!checkAlert())
                {
                    stopBreath();
                    ani.Play("attack");
                    state = enemyState.Attack;
                }
                break;
            case enemyState.Attack:
                // Cooldown is set once per attack, and the slide direction for the following Idle
                // phase is chosen with it; state returns to Idle via attackFinish or when cooldown
                // expires.
                if (coolingDown <= 0)
                {
                    coolingDown = attackInterval;
                    slideLeft = Random.Range(0, 2) > 0;
                    ani.SetBool("slideLeft", slideLeft);
                }
                break;
        }
    }

    void playBreath()
    {
        // The flag keeps one breathing sound playing until stopBreath.
        if (!breathing)
        {
            breathing = true;
            DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform("nurseBreath", transform);
        }
    }

    void stopBreath()
    {
        if (breathing)
        {
            breathing = false;
            DarkTonic.MasterAudio.MasterAudio.StopSoundGroupOfTransform(transform, "nurseBreath");
        }
    }

    void attackFinish()
    {
        state = enemyState.Idle;
    }

    void doSlide()
    {
        // Angry slides are 1.5 times walkingSpeed; setting sliding makes checkRotation snap
        // instead of slerping.
        float speed = angryMode ? walkingSpeed * 1.5f : walkingSpeed;
        Vector3 dir = (slideLeft) ? transform.right * -1 : transform.right;
        transform.position += dir * speed * Time.deltaTime;
        sliding = true;
    }

    /// <summary>
    /// Turns toward the target on the horizontal plane only, treating 1 degree or less as facing
    /// it. Returns true while still turning, and that rotating flag halves chase speed in
    /// checkAlert.
    /// </summary>
    bool checkRotation()
    {
        Vector3 targetPos = target.transform.position;
        Vector3 dir = (targetPos - transform.position);
        dir = new Vector3(dir.x, 0, dir.z);
        float angle = Vector3.Angle(dir, transform.forward);
        rotating = false;
        if (angle > 1)
        {
            Quaternion lookAngle = Quaternion.LookRotation(dir);
            if (sliding)
            {
                transform.rotation = lookAngle;
            }
            else
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, lookAngle, Time.deltaTime * rotateSpeed);
            }
            // A turn from the idle animation switches to move so the enemy doesn't rotate while
            // standing in idle.
            if (ani.GetCurrentAnimatorStateInfo(0).IsName("idle"))
                ani.Play("move");
            rotating = true;
            return true;
        }
        else
        {
            return false;
        }
    }

    bool checkAlert()
    {
        // Chase speed is runningSpeed when angry and walkingSpeed otherwise, halved while turning;
        // e.g. walkingSpeed 2 gives 1. Clearing sliding makes later turns smooth.
        float moveSpeed = angryMode ? (rotating ? runningSpeed / 2 : runningSpeed) : (rotating ? walkingSpeed / 2 : walkingSpeed);
        sliding = false;
        Vector3 targetPos = target.transform.position;
        float dist = Vector3.Distance(transform.position, targetPos);
        if (dist > attackRange)
        {
            // The chase animation starts only from idle or a slide, so attack or damage animations
            // aren't cut off.
            if (ani.GetCurrentAnimatorStateInfo(0).IsName("idle") || ani.GetCurrentAnimatorStateInfo(0).IsName("slideLeft") || ani.GetCurrentAnimatorStateInfo(0).IsName("slideRight"))
            {
                if (angryMode)
                    ani.Play("run");
                else
                    ani.Play("move");
            }
            // Moves only while run or move is playing, so the enemy stands still during hit
            // reactions.
            if (ani.GetCurrentAnimatorStateInfo(0).IsName("run") || ani.GetCurrentAnimatorStateInfo(0).IsName("move"))
            {
                transform.position += transform.forward * moveSpeed * Time.deltaTime;
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    void playScream()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform("scream", transform);
    }

    public void playFootStep()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform("footStep", transform);
    }

    public void attackSound()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransform("knife", transform);
    }

    void headShot()
    {
        NormalHead.SetActive(false);
        BreakHead.SetActive(true);
        for (int i = 0; i < hats.Length; i++)
        {
            hats[i].SetActive(false);
        }
    }

    public override void onDamage(float damage)
    {
        if (screaming)
            return;
        // Hit points are truncated after subtracting, e.g. 10 minus 2.5 leaves 7.
        hitPoint = (int)(hitPoint - damage);
        dmgReceiving += damage;
        if (hitPoint <= 0)
        {
            // Only a killing blow with dmgPart Head breaks the head; a surviving hit resets
            // dmgPart to Body.
            if (dmgPart == DamagePart.Head)
            {
                headShot();
            }
            stopBreath();
            onDead();
        }
        else
        {
            dmgPart = DamagePart.Body;
            // Crossing angryHp triggers the scream once; that hit causes no knockback.
            if (hitPoint <= angryHp && !angryMode)
            {
                angryMode = true;
                screaming = true;
                ani.Play("scream");
            }
            else
            {
                if (state == enemyState.Idle && coolingDown <= 0)
                {
                    state = enemyState.Alert;
                }
                // Once angry, hits no longer cause knockback.
                if (angryMode)
                {
                    return;
                }
                // A heavy hit clears accumulated damage and cooldown and plays heavyDamage; a
                // light hit plays only once until the decay in Update drops dmgReceiving below
                // smallDmg and clears knocked.
                if (dmgReceiving >= bigDmg)
                {
                    dmgReceiving = 0;
                    coolingDown = 0;
                    state = enemyState.Alert;
                    knocked = false;
                    ani.Play("heavyDamage");
                    checkAlert();
                }
                else if (dmgReceiving >= smallDmg && !knocked)
                {
                    knocked = true;
                    coolingDown = 0;
                    state = enemyState.Alert;
                    ani.Play("lightDamage");
                    checkAlert();
                }
            }
        }
    }

    public void endScream()
    {
        // Resumes in Alert so the enemy chases right after screaming.
        screaming = false;
        state = enemyState.Alert;
    }
}
