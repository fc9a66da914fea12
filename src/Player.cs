using UnityEngine;

/// <summary>
/// The player's own moves: walking along the input axes, the attack key and death. PrefsManager
/// sets the speed and the attack rate.
/// </summary>
public class Player : MonoBehaviour
{
    public GameObject extraDamage;
    public AudioClip deathSound;
    public AudioClip[] hitSounds;

    Animator anim;
    AudioSource sounder;
    float speed;
    float cooldowns;
    float nextAttack;
    bool running;
    bool dead;

    // Awake rather than Start, so nothing here undoes what PrefsManager.Start sets.
    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
        sounder = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (dead)
            return;

        // Horizontal moves along x and Vertical along z; the player faces where it goes.
        var move = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        if (move.magnitude > 0)
        {
            transform.position += move * (speed * Time.deltaTime);
            transform.rotation = Quaternion.LookRotation(move);
            if (!running)
                anim.Play("Run");
            running = true;
        }
        else if (running)
        {
            anim.Play("Idle");
            running = false;
        }

        // The Attack clip's events switch the weapon collider on and off.
        if (Input.GetKeyDown(KeyCode.Space) && Time.time >= nextAttack)
        {
            anim.Play("Attack");
            nextAttack = Time.time + 1 / cooldowns;
        }
    }

    public void SetSpeed(float f)
    {
        speed = f;
    }

    // Attacks a second.
    public void SetCooldowns(float f)
    {
        cooldowns = f;
    }

    public void Death()
    {
        dead = true;
        sounder.PlayOneShot(deathSound);
        anim.Play("Death");
    }

    public void PlayHitSound()
    {
        sounder.PlayOneShot(hitSounds[Random.Range(0, hitSounds.Length)]);
    }
}
