/*
 * Drives a NavMesh companion that wanders near the player, chases and attacks creatures its
 * detection trigger reports, and dies and respawns. Update runs a five-state machine that halts
 * while an attack animation plays or after death, and CompanionAttackFinisher clears the attacking
 * flag so it resumes. A repeating CheckDistance call overrides any state with a run back toward
 * the player once the companion is beyond followDistance. Targets arrive through TargetEnter,
 * TargetExit and TargetDead, which share the targets list and current target with Update.
 * SetNewTarget also hands the target's CreatureHealther to CompanionDamager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;

public class Companion : MonoBehaviour
{
    private enum State { Idle, Walk, Run, Chase, Attack };

    State state;

    Transform target;

    [HideInInspector]
    public DeathManager deathManager;

    NavMeshAgent agent;
    Animator anim;
    CompanionDamager damager;
    Transform player;
    CapsuleCollider capsule;
    SphereCollider sphere;
    Sinking sinking;
    AudioSource sounder;

    /// <summary>
    /// Every transform currently inside the detection trigger, in arrival order; duplicates are not
    /// filtered.
    /// </summary>
    List<Transform> targets = new List<Transform>();

    [HideInInspector]
    public float attackSpeed;

    public float followDistance = 30;
    public float walkSpeed = 2;
    public float runSpeed = 10;
    public float attackRange = 3;

    float nextAttack;
    float idleTimer;

    /// <summary>
    /// Degrees of yaw error under which an attack may start; with a larger error the companion
    /// turns first.
    /// </summary>
    float attackAngle = 3;
    float rotationSpeed = 25;

    int ground;

    bool dead;

    public bool attacking;

    public AudioClip[] attackSounds = new AudioClip[3];
    public AudioClip[] getHitSounds = new AudioClip[3];

    public GameObject deathObject;
    public AudioClip deathSound;

    void Awake()
    {
        sounder = GetComponent<AudioSource>();
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponentInChildren<Animator>();
        damager = GetComponentInChildren<CompanionDamager>();
        sinking = GetComponent<Sinking>();
        capsule = GetComponent<CapsuleCollider>();
        sphere = GetComponentInChildren<SphereCollider>();

        player = GameObject.FindGameObjectWithTag("Player").transform;

        // Bit mask for the Ground layer, used by the linecast in SetRandomPath.
        ground = 1 << LayerMask.NameToLayer("Ground");
    }

    void OnEnable()
    {
        // Distance checks begin 1 s after enabling and repeat every second until Death or the
        // player's death cancels them.
        InvokeRepeating("CheckDistance", 1, 1);

        // Each enable places the companion on a navmesh point within followDistance of the player.
        SetRandomPath(true);

        attacking = false;
        dead = false;
        capsule.enabled = true;
        sphere.enabled = true;
        agent.enabled = true;

        state = State.Idle;

        targets.Clear();
    }

    void Update()
    {
        // No state logic runs mid-attack; the flag is cleared by CompanionAttackFinisher,
        // CheckDistance or TargetDead.
        if (attacking || dead)
            return;

        switch (state)
        {
            case State.Idle:
                idleTimer -= Time.deltaTime;
                if (idleTimer < 0)
                {
                    // About 60% of the time the idle period ends in a walk; otherwise Idle()
                    // re-arms the timer for another 4 to 7 s.
                    if (Random.value > 0.4f)
                        Walk();
                    else
                        Idle();
                }
                break;

            case State.Walk:
                if (agent.remainingDistance < 0.1f)
                {
                    Idle();
                    state = State.Idle;
                }
                break;

            case State.Run:
                // Once it arrives back near the player, it resumes fighting if anything is still
                // listed. If the stored target has left the list, the first entry replaces it.
                if (agent.remainingDistance < 0.1f && !TooFar())
                {
                    if (HasTarget())
                    {
                        state = State.Chase;
                        if (!targets.Contains(target))
                            SetNewTarget(targets[0]);
                    }
                    else
                    {
                        Walk();
                    }
                }
                break;

            // The destination is refreshed every frame so the agent follows a moving target.
            case State.Chase:
                if (Vector3.Distance(transform.position, target.position) > attackRange)
                    agent.SetDestination(target.position);
                else
                    state = State.Attack;
                break;

            case State.Attack:
                if (Vector3.Distance(transform.position, target.position) > attackRange)
                {
                    // Leaving range pushes the next swing at least 0.5 s out, so it cannot fire
                    // the instant the target is reached again.
                    nextAttack = Time.time + 0.5f;
                    state = State.Chase;
                    RunDetails();
                }
                else
                {
                    agent.SetDestination(transform.position);
                    // Only yaw is kept below, so the companion turns on the spot without tilting
                    // toward targets above or below it.
                    var rotation = Quaternion.LookRotation(target.position - transform.position);
                    var euler = rotation.eulerAngles;
                    euler.x = 0; euler.z = 0;
                    rotation = Quaternion.Euler(euler);

                    if (Quaternion.Angle(transform.rotation, rotation) < attackAngle)
                    {
                        if (Time.time > nextAttack)
                        {
                            anim.SetInteger("State", 4);
                            // Random.Range with ints excludes the upper bound, so this plays
                            // Attack1 or Attack2.
                            anim.Play("Attack" + Random.Range(1, 3));
                            sounder.PlayOneShot(attackSounds[Random.Range(0, attackSounds.Length)]);

                            // The cooldown is attackSpeed plus up to 1 s. With attackSpeed 1.5 at
                            // time 10, the next swing is allowed between 11.5 and 12.5.
                            nextAttack = Time.time + attackSpeed + Random.value;
                            attacking = true;
                        }
                    }
                    else
                    {
                        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, rotationSpeed * Time.deltaTime);
                    }
                }


                break;
        }
    }

    /// <summary>
    /// Stops in place and sets a 4 to 7 s idle timer. It does not change state, so callers set
    /// State.Idle themselves where needed.
    /// </summary>
    void Idle()
    {
        agent.SetDestination(transform.position);

        anim.SetInteger("State", 0);

        idleTimer = Random.Range(4f, 7f);
    }

    void Walk()
    {
        state = State.Walk;

        anim.SetInteger("State", 1);

        SetRandomPath(false);
        agent.speed = walkSpeed;
    }

    void RunDetails()
    {
        agent.speed = runSpeed;
        anim.SetInteger("State", 2);
    }

    public void TargetEnter(Transform t)
    {
        targets.Add(t);

        // Only the first arrival becomes the target; later ones wait in the list until the current
        // one leaves or dies.
        if (!TooFar() && targets.Count == 1)
            SetNewTarget(targets[0]);
    }

    public void TargetExit(Transform t)
    {
        if (!targets.Remove(t))
            return;

        // When the companion is out of range, CheckDistance's run takes over, and the Run state
        // later reselects a target.
        if (!TooFar())
        {
            if (HasTarget())
            {
                SetNewTarget(targets[Random.Range(0, targets.Count)]);
            }
            else
            {
                Walk();
            }
                
        }
    }

    bool HasTarget()
    {
        return targets.Count > 0;
    }

    /// <summary>
    /// Entering Attack lets Update decide: if the target is out of range, it switches to Chase at
    /// run speed.
    /// </summary>
    void SetNewTarget(Transform t)
    {
        target = t;
        damager.target = t.GetComponent<CreatureHealther>();
        state = State.Attack;
    }

    public void Death()
    {
        // Repeated calls after death are ignored.
        if (dead) return;

        sounder.PlayOneShot(deathSound);
        deathObject.SetActive(true);

        CancelInvoke("CheckDistance");

        dead = true;
        agent.enabled = false;

        anim.SetInteger("State", 3);

        capsule.enabled = false;
        sphere.enabled = false;

        // Sinking starts 5 s after death and ReSpawn runs at 60 s. If the object is inactive by
        // then, reactivating it runs OnEnable, which repositions it and restores the colliders and
        // agent.
        Invoke("EnableSinking", 5);
        Invoke("ReSpawn", 60);
    }

    void EnableSinking()
    {
        sinking.enabled = true;
    }

    void ReSpawn()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Picks a random point within followDistance of the player on the horizontal plane and casts a
    /// line upward from 100 below to 25 above the player's height, keeping the first Ground hit.
    /// With pos true, it teleports to the nearest navmesh point within 100 units of that hit;
    /// otherwise the hit becomes the agent's destination. The loop repeats until a cast hits
    /// Ground.
    /// </summary>
    void SetRandomPath(bool pos)
    {
        bool searching = true;
        do
        {
            var r = Random.insideUnitCircle * followDistance;
            var v = player.position + new Vector3(r.x, 0, r.y);
            v -= new Vector3(0, 100f, 0);
            RaycastHit hit;

            if (Physics.Linecast(v, new Vector3(v.x, (player.position.y + 25f), v.z), out hit, ground))
            {
                searching = false;

                if (pos)
                {
                    NavMeshHit data;
                    if (NavMesh.SamplePosition(hit.point, out data, 100f, NavMesh.AllAreas))
                        transform.position = data.position;

                }
                else
                {
                    agent.SetDestination(hit.point);
                }
            }
        } while (searching);
    }

    /// <summary>
    /// Any state, including an attack in progress, gives way to a run back toward the player once
    /// the companion is beyond followDistance.
    /// </summary>
    void CheckDistance()
    {
        if (TooFar())
        {
            attacking = false;

            state = State.Run;

            SetRandomPath(false);
            RunDetails();
        }
    }

    bool TooFar()
    {
        return Vector3.Distance(transform.position, player.position) > followDistance;
    }

    public void TargetDead(Transform t)
    {
        // The player's death stops distance checks and sends the companion wandering with its
        // colliders disabled.
        if(t.tag == "Player")
        {
            if(!dead)
            {
                CancelInvoke("CheckDistance");
                Walk();
                capsule.enabled = false;
                sphere.enabled = false;
            }

            return;
        }

        if (targets.Contains(t))
        {
            targets.Remove(t);

            // Losing a target that is not the current one only shrinks the list.
            if (target == t)
            {
                if (!dead)
                {
                    attacking = false;
                    if (!TooFar())
                    {
                        if (HasTarget())
                        {
                            SetNewTarget(targets[Random.Range(0, targets.Count)]);
                        }
                        else
                        {
                            if(Random.value > 0.4f)
                                Walk();
                            else
                            {
                                state = State.Idle;
                                Idle();
                            }
                        }
                            
                    }
                }
            }
        }
    }

    public void PlayHitSound()
    {
        sounder.PlayOneShot(getHitSounds[Random.Range(0, getHitSounds.Length)]);
    }
}
