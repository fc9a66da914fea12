/*
 * Holds the victim chosen by Creature.SetTarget and applies level-scaled damage when NewEvent
 * fires, reporting the parent transform as attacker to creature victims.
 */
using UnityEngine;

public class CreatureDamager : MonoBehaviour {

	[HideInInspector]public float damage;
	PlayerHealther pTarget;
	CreatureHealther cTarget;
	bool targetIsPlayerHealther;
	Transform attacker;

	void Start(){
		attacker = transform.parent;
	}

	void NewEvent(){
		if(targetIsPlayerHealther){
			pTarget.GetDamage(RandomDamage());
		}else{
			cTarget.GetDamage(attacker,RandomDamage());
		}
	}

	public void SetTarget(PlayerHealther t){
		pTarget = t;
		targetIsPlayerHealther = true;
	}

	public void SetTarget(CreatureHealther t){
		cTarget = t;
		targetIsPlayerHealther = false;
	}

	int RandomDamage(){
		// Rolls within plus or minus 10% and truncates, e.g. damage 9 gives 8.1 to 9.9, so 8 or 9.
		return (int)Random.Range(damage*.9f,damage*1.1f);
	}
}
