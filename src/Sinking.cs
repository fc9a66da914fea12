using UnityEngine;

/// <summary>
/// Enabled by Creature and Companion after death: lowers the body, then deactivates it. It turns
/// itself off whenever its object is deactivated, so a respawn does not go on sinking.
/// </summary>
public class Sinking : MonoBehaviour {

	public float speed = 0.5f;
	public float time = 3f;
	float timer;

	void OnEnable(){
		timer = time;
	}

	void Update(){
		transform.position -= Vector3.up*(speed*Time.deltaTime);
		timer -= Time.deltaTime;
		if(timer<0f)gameObject.SetActive(false);
	}

	void OnDisable(){
		enabled = false;
	}
}
