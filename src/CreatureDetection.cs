using UnityEngine;

/// <summary>
/// Detection trigger on a child of the creature; the parent's tag marks its own kind, which is
/// ignored.
/// </summary>
public class CreatureDetection : MonoBehaviour {

	string kind;
	Creature creature;
	CreatureHealther healther;

	void Start(){
		kind = transform.parent.tag;
		creature = GetComponentInParent<Creature>();
		healther = GetComponentInParent<CreatureHealther>();
	}

	void OnTriggerEnter(Collider other){
		// The player also opens this creature's health bar, whether or not the player counts as a
		// target.
		if(other.tag == "Player")healther.PlayerEnter();
		if(other.transform!=transform.parent && other.tag!=kind){
			creature.TargetEnter(other.transform);
		}
	}

	void OnTriggerExit(Collider other){
		// Every exit is forwarded, even colliders that were never added on enter; Creature ignores
		// a missing one.
		creature.TargetExit(other.transform);
		if(other.tag == "Player")healther.PlayerExit();
	}
}
