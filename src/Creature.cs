/*
 * Drives one roaming creature with a NavMeshAgent. Update runs a small state machine: the creature
 * idles, walks to random ground points around its spawn, flees, or chases and attacks a target.
 * Detection calls TargetEnter and TargetExit, which keep the targets list and choose the current
 * target. SetNewTarget also points the child CreatureDamager at that target's health component.
 * Death switches off movement and colliders and schedules sinking, despawn and respawn with
 * Invoke. DeathManager reads the public alive flag to decide whether the object stays active, and
 * OnEnable resets it at its spawn point.
 */
using UnityEngine;
using System.Collections.Generic;

public class Creature : MonoBehaviour {

	public enum Type { Cowardly, Hostile };
	/// <summary>
	/// Idle and Walk are roaming states, Run is fleeing, and Chase and Attack work on target.
	/// </summary>
	enum State { Idle, Walk, Run, Chase, Attack }

	public Type type;
	State state;

	UnityEngine.AI.NavMeshAgent agent;
	Animator anim;
	Transform target;
	CapsuleCollider capsule;
	SphereCollider sphere;
	CreatureDamager damager;
	Sinking sinking;

	/// <summary>
	/// Transforms reported by detection and not yet removed by exit or death.
	/// </summary>
	List<Transform> targets = new List<Transform>();

	public int level;
	public float walkSpeed;
	public float runSpeed;
	public float walkRange;
	public float attackRange;
	public float attackSpeed;
	float nextAttack;
	/// <summary>
	/// Facing error in degrees below which an attack may start; at larger errors the creature only
	/// turns.
	/// </summary>
	float attackAngle = 3f;
	float rotationSpeed = 25f;
	float idleTimer;
	/// <summary>
	/// Spawn point captured once in Awake. OnEnable teleports back here and SetRandomPath samples
	/// around it.
	/// </summary>
	Vector3 firstPos;
	/// <summary>
	/// Mask with only the Ground layer's bit set, used by the linecast in SetRandomPath.
	/// </summary>
	int ground;
	/// <summary>
	/// Set when an attack animation starts and cleared by CreatureAttackFinisher; Update does
	/// nothing in between.
	/// </summary>
	[HideInInspector]public bool attacking;
	bool dead;
	/// <summary>
	/// Cleared by Despawn and set again by ReSpawn; DeathManager keeps the object active only while
	/// this is true.
	/// </summary>
	[HideInInspector]public bool alive = true;

	//Sounds
	AudioSource sounder;
	public AudioClip[] attackSounds;
	public AudioClip[] getHitSounds;
	public AudioClip[] deathSounds;

	void Awake(){
		sounder = GetComponent<AudioSource>();
		sinking = GetComponent<Sinking>();
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		anim = GetComponentInChildren<Animator>();
		capsule = GetComponent<CapsuleCollider>();
		sphere = GetComponentInChildren<SphereCollider>();
		damager = GetComponentInChildren<CreatureDamager>();
		// Health and damage grow with the level; set before CreatureHealther's OnEnable fills it.
		damager.damage = 3*level;
		GetComponent<CreatureHealther>().health = 25*level;
		ground = 1 << LayerMask.NameToLayer("Ground");
		firstPos = transform.position;
		// Each creature gets its own range between 95% and 105%, e.g. 2 becomes 1.9 to 2.1. This
		// runs only once, so respawns keep the value.
		attackRange *= Random.Range(0.95f,1.05f);
	}

	/// <summary>
	/// Runs on every reactivation by DeathManager, so a respawned creature restarts idle at its
	/// spawn point with the colliders and agent that Death disabled turned back on.
	/// </summary>
	void OnEnable(){
		transform.position = firstPos;
		attacking = false;
		dead = false;
		capsule.enabled = true;
		sphere.enabled = true;
		agent.enabled = true;
		state = State.Idle;
		idleTimer = 0;
		targets.Clear();
	}
	
	void Update () {
		if(attacking || dead)return;
		switch(state){
		case State.Idle:
			idleTimer -= Time.deltaTime;
			if(idleTimer<0f){
				// 60% chance to walk to a new point, otherwise idle again for another 4 to 7
				// seconds.
				if(Random.value>0.4f)Walk();
				else Idle();
			}
			break;
		case State.Walk:
			if(agent.remainingDistance<.1f){Idle();state = State.Idle;}
			break;
		case State.Run:
			// A fleeing creature keeps running to new random points while anything is detected,
			// and goes back to walking once the list is empty.
			if(agent.remainingDistance<.1f){
				if(HasTarget())SetRandomPath();
				else Walk();
			}
			break;
		case State.Chase:
			// Out of range, the agent is re-aimed at the target every frame; once in range it
			// switches to Attack.
			if(Vector3.Distance(transform.position, target.position)>attackRange){
				agent.SetDestination(target.position);
			}else{
				state = State.Attack;
			}
			break;
		case State.Attack:
			if(Vector3.Distance(transform.position, target.position)>attackRange){
				// Gives half a second of grace before the next attack once the target is caught
				// again.
				nextAttack = Time.time + 0.5f;
				state = State.Chase;
				RunDetails();
			}else{
				agent.SetDestination(transform.position);
				Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
				Vector3 euler = rotation.eulerAngles;
				// Keeps only the yaw, so a target above or below does not tilt the body.
				euler.x = euler.z = 0;
				rotation = Quaternion.Euler(euler);
				if(Quaternion.Angle(transform.rotation,rotation)<attackAngle){
					if(Time.time>nextAttack){
						anim.SetInteger("State",6);
						// Integer Random.Range excludes the upper bound, so this plays Attack1 or
						// Attack2.
						anim.Play("Attack"+Random.Range(1,3));
						// The cooldown is attackSpeed plus up to one extra second, e.g.
						// attackSpeed 1.5 gives 1.5 to 2.5 seconds.
						nextAttack = Time.time + attackSpeed + Random.value;
						attacking = true;
					}
				}else{
					// Turns part of the way each frame; at 60 fps 25/60 covers about 42% of the
					// remaining angle.
					transform.rotation = Quaternion.Slerp(transform.rotation,rotation,rotationSpeed*Time.deltaTime);
				}
			}
			break;
		}
	}

	void Idle(){
		agent.SetDestination(transform.position);
		// Picks one of the two idle animations, 0 or 1.
		anim.SetInteger("State",Random.Range(0,2));
		idleTimer = Random.Range(4f,7f);
	}

	void Walk(){
		state = State.Walk;
		anim.SetInteger("State",2);
		SetRandomPath();
		agent.speed = walkSpeed;
	}

	void RunDetails(){
		agent.speed = runSpeed;
		anim.SetInteger("State",3);
	}

	/// <summary>
	/// Plays an alert sound only when not already fleeing or fighting. Cowardly creatures start
	/// fleeing once. Hostile ones lock on only when the list holds exactly one entry, so later
	/// arrivals don't steal focus.
	/// </summary>
	public void TargetEnter(Transform t){ //detection
		targets.Add(t);
		if(state != State.Run && state != State.Chase && state != State.Attack)
			sounder.PlayOneShot(attackSounds[Random.Range(0,attackSounds.Length)]);
		switch(type){
			case Type.Cowardly:
				if(state != State.Run){
					state = State.Run;
					SetRandomPath();
					RunDetails();
				}
				break;
			case Type.Hostile:
				if(targets.Count==1){
					SetNewTarget(targets[0]);
				}
				break;
		}
	}

	public void TargetExit(Transform t){
		// Transforms that were never added are ignored. Cowardly creatures keep running, because
		// the Run state already handles an empty list.
		if(!targets.Remove(t))return;
		if(type!=Type.Cowardly){
			if(HasTarget())SetNewTarget(targets[Random.Range(0,targets.Count)]);
			else Walk(); //lost target
		}
	}

	bool HasTarget(){return targets.Count>0;}

	void SetNewTarget(Transform t){
		target = t;
		// Uses a CreatureHealther when the target has one and otherwise a PlayerHealther. The
		// state then jumps straight to Attack, which falls back to Chase when out of range.
		if(t.GetComponent<CreatureHealther>())
			damager.SetTarget(t.GetComponent<CreatureHealther>());
		else
			damager.SetTarget(t.GetComponent<PlayerHealther>());
		state = State.Attack;
	}

	public void AttackedBy(Transform attacker){
		// Reacts only while chasing. Half the time it picks a random detected target, which can be
		// the current one again.
		if(state==State.Chase){ //if chasing
			if(attacker != target){ //new attacker
				if(Random.value>.5f) //50% choose a new target
					SetNewTarget(targets[Random.Range(0,targets.Count)]);
			}
		}
	}

	public void Death(){
		sounder.PlayOneShot(deathSounds[Random.Range(0,deathSounds.Length)]);
		dead = true;
		agent.enabled = false;
		anim.SetInteger("State",Random.Range(4,6));
		capsule.enabled = false;
		sphere.enabled = false;
		// Sinking starts at 5 s and alive clears at 6 s, so DeathManager's next Check hides the
		// creature. At 100 s alive returns, letting it be re-enabled near the player.
		Invoke("EnableSinking",5f); //simulate falling through the floor
		Invoke("Despawn",6f);
		Invoke("ReSpawn",100f);
	}

	void EnableSinking(){sinking.enabled = true;}

	void Despawn(){alive = false;}

	void ReSpawn(){alive = true;}

	void SetRandomPath(){
		bool searching = true;
		do{
			// Samples a horizontal offset within walkRange of the spawn point.
			Vector2 random = Random.insideUnitCircle*walkRange;
			Vector3 rand = firstPos + new Vector3(random.x,0f,random.y);
			rand -= new Vector3(0f,25f,0f);
			RaycastHit hit;
			// The vertical line runs from 25 below to 25 above the spawn height; the first Ground
			// hit becomes the destination. Sampling repeats until a line hits.
			if(Physics.Linecast(rand, new Vector3(rand.x,firstPos.y+25f,rand.z), out hit, ground)){
				searching = false;
				agent.SetDestination(hit.point);
			}
		}while(searching);
	}

	public void TargetDead(Transform t){
		if(dead)return;
		// DeathManager calls this for every creature on each death. For a Player-tagged transform,
		// active creatures return to walking, since Walk uses the agent.
		if(t.tag=="Player"){
			if(gameObject.activeInHierarchy) //this creature is active!
				Walk();
		}else if(targets.Contains(t)){
			targets.Remove(t);
			if(target==t){
				// Clears an attack left pending on the dead target, then picks a random remaining
				// target or roams.
				attacking = false; //maybe is waiting attack
				if(HasTarget())SetNewTarget(targets[Random.Range(0,targets.Count)]);
				else{
					if(Random.value>.4f)Walk();
					else{state=State.Idle;Idle();}
					
				}
			}
		}
	}

	/// <summary>
	/// CreatureHealther uses this as the vertical offset of its energy bar.
	/// </summary>
	public float GetHeight(){return agent.height;}

	public void PlayHitSound(){sounder.PlayOneShot(getHitSounds[Random.Range(0,getHitSounds.Length)]);}
}
