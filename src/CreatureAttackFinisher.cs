/*
 * Animator state hook that clears Creature.attacking when its state is entered, so Creature's
 * Update resumes.
 */
using UnityEngine;

public class CreatureAttackFinisher : StateMachineBehaviour {

	Creature creature;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		if(!creature)creature = animator.GetComponentInParent<Creature>();
		creature.attacking = false;
	}
}
