/*
 * Plain data holder for per-level creature settings: level bounds, speeds, ranges, detection
 * radius and sound clips. It has no behaviour.
 */
using UnityEngine;

public class Level : MonoBehaviour {

	public int min;
	public int max;
	public float walkSpeed;
	public float runSpeed;
	public float walkRange;
	public float attackSpeed; //seconds between attacks
	public float attackRange; //distance to attack
	public float detection; //detection radius
	public AudioClip[] attackSounds;
	public AudioClip[] deathSounds;
	public AudioClip[] runSounds;
	public AudioClip[] getHitSounds;
}
