/*
 * Clears the companion's attacking flag whenever the animator enters this state, so
 * Companion.Update resumes its state machine.
 */
using UnityEngine;

public class CompanionAttackFinisher : StateMachineBehaviour
{
    Companion companion;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!companion)
            companion = animator.GetComponentInParent<Companion>();

        companion.attacking = false;
    }
}
