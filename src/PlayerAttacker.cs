/*
 * Plays a random footstep clip through the parent's AudioSource, at most once per 0.2 seconds, and
 * switches the colliders in spheres on or off by index.
 */
using UnityEngine;

public class PlayerAttacker : MonoBehaviour
{
    public Collider[] spheres;
    AudioSource sounder;
    public AudioClip[] footstepSounds = new AudioClip[4];
    bool canPlay = true;
    
    void Start()
    {
        sounder = GetComponentInParent<AudioSource>();
    }

    void NewEvent()
    {
        if(canPlay)
        {
            sounder.PlayOneShot(footstepSounds[Random.Range(0, footstepSounds.Length)]);
            canPlay = false;
            // The method is found by its name, so renaming CanPlay leaves the gate shut.
            Invoke("CanPlay", 0.2f);
        }
    }

    void CanPlay()
    {
        canPlay = true;
    }

    void E(int i)
    {
        spheres[i].enabled = true;
    }

    void D(int i)
    {
        spheres[i].enabled = false;
    }
}
