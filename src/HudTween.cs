using UnityEngine;

/// <summary>
/// Eases the HUD between its two anchored positions; ChangePos switches to the other one.
/// </summary>
public class HudTween : MonoBehaviour {

	public Vector2[] positions = new Vector2[2];
	public float speed = 5f;
	RectTransform rect;
	int current;

	void Awake(){
		rect = GetComponent<RectTransform>();
	}

	public void ChangePos(){
		current = 1-current;
	}

	void Update(){
		rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition,positions[current],speed*Time.deltaTime);
	}
}
