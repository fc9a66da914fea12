using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled floating number: rises above its target, then deactivates so DamageManager can hand it
/// out again.
/// </summary>
public class DamageFollow : MonoBehaviour {

	public float lifetime = 1.5f;
	public float riseSpeed = 1f;
	Transform target;
	float offset;
	float timer;

	// DamageManager calls this before the object's first activation, so the Text is taken here.
	public void SetValues(Transform t, string txt, float offset, Color color){
		Text text = GetComponent<Text>();
		text.text = txt;
		text.color = color;
		target = t;
		this.offset = offset;
		timer = 0f;
	}

	void Update(){
		timer += Time.deltaTime;
		transform.position = target.position+Vector3.up*(offset+timer*riseSpeed);
		if(timer>lifetime)gameObject.SetActive(false);
	}
}
