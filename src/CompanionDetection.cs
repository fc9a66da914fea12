/*
 * Trigger volume on a child of the companion that reports colliders entering and leaving to the
 * parent Companion. Entries from the parent itself, the player and other companions are dropped,
 * so they never become targets.
 */
using UnityEngine;

public class CompanionDetection : MonoBehaviour
{
    Companion companion;
    
    void Start()
    {
        companion = GetComponentInParent<Companion>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform != transform.parent)
        {
            if(other.tag != "Player" && other.tag != "Companion")
                companion.TargetEnter(other.transform);
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Exit is unfiltered; Companion ignores a collider that was never added.
        companion.TargetExit(other.transform);
    }

}
