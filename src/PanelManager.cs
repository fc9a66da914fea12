/*
 * Handles the in-game panels: tab switching, camera control mode and three character skin slots,
 * each saved in PlayerPrefs. Start reapplies the saved skins and camera mode. A ChangeSkin call
 * acts only when the material differs, so reapplying the current choice neither moves the tick nor
 * saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelManager : MonoBehaviour {

	public GameObject[] panels;
	public RectTransform[] tabs;
	int activePanel;

	public SkinnedMeshRenderer[] renderers;
	public Material[] skins;
	public RectTransform[] skinTicks;
	public RectTransform[] rects0,rects1,rects2;
	public Sprite[] sprites0,sprites1,sprites2;
	public Image image,image0,image1,image2;

	AudioSource sounder;
	public AudioClip tabSound;
	public AudioClip clickSound;

	//cam
	public Button camFree;public Button camLocked;
	/// <summary>
	/// Mode 0 passes false to SetControl and any other value passes true; the button for the mode
	/// not in use stays clickable.
	/// </summary>
	int camControl;
	FPController controller;

	//minimap
	public GameObject minimap;

	// Use this for initialization
	void Start () {
		controller = GameObject.FindGameObjectWithTag("Player").GetComponent<FPController>();
		sounder = GetComponent<AudioSource>();
		ChangeSkin0(PlayerPrefs.GetInt("Skin0"));
		ChangeSkin1(PlayerPrefs.GetInt("Skin1"));
		ChangeSkin2(PlayerPrefs.GetInt("Skin2"));
		
		camControl = PlayerPrefs.GetInt("Camera"); 
		SetCamControl();
	}

	public void ChanceCamControl(int i){
		sounder.PlayOneShot(clickSound);
		camControl = i;
		SetCamControl();
		// The click sound plays first, then the mode is applied and saved.
		PlayerPrefs.SetInt("Camera", i);
	}

	void SetCamControl(){
		bool b = camControl==0;
		camFree.interactable = b;
		camLocked.interactable = !b;
		controller.SetControl(!b);
	}

	public void OpenPanel(int i){ //0 = skin 1 = main 2 = map 3 = ranking
		// Reopening the active tab does nothing. The old tab shrinks to 90% width, the new one
		// returns to full scale, and the minimap shows only for panel 2.
		if(activePanel == i)return;	
		sounder.PlayOneShot(tabSound);
		panels[activePanel].SetActive(false);
		tabs[activePanel].localScale = new Vector3(.9f,1f,1f);
		activePanel = i;
		panels[activePanel].SetActive(true);
		tabs[i].localScale = Vector3.one;
		minimap.SetActive(i==2);
	}

	//skins
	public void ChangeSkin0(int i){ //0 = daou 1 = yumi 2 = kimber
		// The index picks the material, tick position and sprite from parallel arrays. Slot 0 also
		// updates the extra image.
		if(renderers[0].sharedMaterial != skins[i]){
			renderers[0].sharedMaterial = skins[i];
			skinTicks[0].anchoredPosition = rects0[i].anchoredPosition;
			image.sprite = sprites0[i];
			image0.sprite = sprites0[i];
			PlayerPrefs.SetInt("Skin0",i);
		}
	}
	
	public void ChangeSkin1(int i){ //0 = daou 1 = yumi 2 = kimber
		if(renderers[1].sharedMaterial != skins[i]){
			renderers[1].sharedMaterial = skins[i];
			skinTicks[1].anchoredPosition = rects1[i].anchoredPosition;
			image1.sprite = sprites1[i];
			PlayerPrefs.SetInt("Skin1",i);
		}
	}
	
	public void ChangeSkin2(int i){ //0 = daou 1 = yumi 2 = kimber
		if(renderers[2].sharedMaterial != skins[i]){
			renderers[2].sharedMaterial = skins[i];
			skinTicks[2].anchoredPosition = rects2[i].anchoredPosition;
			image2.sprite = sprites2[i];
			PlayerPrefs.SetInt("Skin2",i);
		}
	}
}
