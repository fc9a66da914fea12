using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled health bar handed out by DeathManager: follows a creature and shows its level, name and
/// health.
/// </summary>
public class EnergyBarFollowObject : MonoBehaviour {

	Image bar;
	Text label;
	Transform target;
	float offset;

	// Pooled copies are made with Instantiate, so each finds its own children.
	void Awake(){
		bar = GetComponentInChildren<Image>();
		label = GetComponentInChildren<Text>();
	}

	public void SetFirstValue(float current, float max, float offset, int level, Transform t){
		this.offset = offset;
		target = t;
		label.text = level+" "+t.name;
		ChangeValue(current,max);
	}

	public void ChangeValue(float current, float max){
		bar.fillAmount = current/max;
	}

	void Update(){
		transform.position = target.position+Vector3.up*offset;
	}
}
