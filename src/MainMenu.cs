/*
 * Runs the main menu. On first launch it writes default preferences, schedules a repeating
 * reminder notification and animates the HUD in. It then applies the saved language, unlocks level
 * buttons from quest progress and shows per-level progress. Choosing a level stores default names
 * once and loads the scene asynchronously behind a loading panel. Changing language rewrites the
 * texts, the locked labels and the notification.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using Assets.SimpleAndroidNotifications;

public class MainMenu : MonoBehaviour {

	public string[] charName;
	public string[] compName;
	Localizer localizer;
	int language; //0 = inglês; 1 = espanhol; 2 = Portugal; 3 = russo; 4 = JAPAN; 5 = CHINA; 6 = india; 7 = ALEMAO; 8 korea; 9 turquia; 10 frança; 11 italia
	public GameObject menu;
	public GameObject levels;
	public Text[] progress;
	public GameObject[] locks;
	public Sprite[] flags;
	public Image activeFlag;
	public GameObject loadingPanel;
	public Slider loadingSlider;
	public Button[] levelButtons;
	public HudTween tween;
	/// <summary>
	/// Count of completed quests, read once in Start; each level unlocks after another 15.
	/// </summary>
	int quest;
	public Image[] levelIcons;
	public Sprite[] levelDisableds;

	// Use this for initialization
	void Start() {
		// A missing Level key marks a first run, and the keys read elsewhere are seeded here.
		if(!PlayerPrefs.HasKey("Level")){
			PlayerPrefs.SetInt("Language",0);
			PlayerPrefs.SetFloat("Sound",.7f);
			PlayerPrefs.SetInt("Camera",1);
			PlayerPrefs.SetInt("Level",1);
			PlayerPrefs.SetInt("Upgrade",1);
			PlayerPrefs.SetInt("CurrentExp",0); //current exp in this level
			PlayerPrefs.SetInt("Vitality",0);
			PlayerPrefs.SetInt("Strenght",0);
			PlayerPrefs.SetInt("Dexterity",0);
			PlayerPrefs.SetInt("QuestActive",0);
			PlayerPrefs.SetInt("QuestProgress",0);
			PlayerPrefs.SetInt("Skin0",0);
			PlayerPrefs.SetInt("Skin1",0);
			PlayerPrefs.SetInt("Skin2",0);
			// Starts the HUD tween one second after Start.
			Invoke("OpenHudTween",1f);
			SetNotification();
		}
		language = PlayerPrefs.GetInt("Language");
		localizer = GetComponent<Localizer>();
		// Language 0 leaves the flag and texts as they are.
		if(language>0){ //someone save the configs
			activeFlag.sprite = flags[language];
			localizer.SetTexts(language);
		}
		quest = PlayerPrefs.GetInt("QuestActive");
		// Level i needs i*15 quests. E.g. quest 20 shows 15/15 and 5/15 for levels 0 and 1 and
		// locks levels 2 to 4.
		for(int i = 0; i < 5; i++){
			if(quest < i*15){
				locks[i].SetActive(true);
				levelButtons[i].interactable = false;
				levelIcons[i].sprite = levelDisableds[i];
			}else if(quest >= i*15){
				int prog = quest-(i*15);
				// Caps progress at 15, so earlier levels read 15/15.
				if(prog >15)prog = 15;
				progress[i].text = prog+"/15";
			}
		}
		SetLockedTexts();
	}

	/// <summary>
	/// Also runs on a language change; unlocked labels keep their numbers.
	/// </summary>
	void SetLockedTexts(){
		for(int i = 0; i < 5; i++)
			if(quest < i*15)progress[i].text = Locked();
	}

	void OpenHudTween(){
		tween.ChangePos();
	}
	
	// Update is called once per frame
	void Update () {
		// Escape on the level panel returns to the menu.
		if(Input.GetKeyDown(KeyCode.Escape) && levels.activeInHierarchy){
			SetPanels(true);
		}
	}

	/// <summary>
	/// The menu and level panels are shown one at a time.
	/// </summary>
	public void SetPanels(bool m){menu.SetActive(m);levels.SetActive(!m);}

	public void GoToLevel(int i){
		// Default names in the current language are written once, so the player and both companion
		// names exist before a level loads.
		if(!PlayerPrefs.HasKey("Name1")){
			PlayerPrefs.SetString("Name1",charName[language]);
			PlayerPrefs.SetString("Name2",compName[language]);
			PlayerPrefs.SetString("Name3",compName[language]);
		}
		StartCoroutine(LoadAsync(i));
	}

	void SetNotification(){
		// First fires 12 hours from now, then repeats every 12 hours.
		var notificationParams = new NotificationParams {	
			Id = NotificationIdHandler.GetNotificationId(),
			Delay = System.TimeSpan.FromHours(12),
			Title = NotificationTitle(),
			Message = NotificationMessage(),
			Ticker = NotificationTitle(),
			Sound = true,
			Vibrate = true,
			Vibration = new int[] { 500, 500, 500, 500 },
			Light = true,
			LightOnMs = 1000,
			LightOffMs = 1000,
			LightColor = Color.magenta,
			SmallIcon = NotificationIcon.Skull,
			SmallIconColor = new Color(0,0.5f,0),
			LargeIcon = "app_icon",
			ExecuteMode = NotificationExecuteMode.Exact,
			Repeat = true,
			RepeatInterval = System.TimeSpan.FromHours(12)
		};

		NotificationManager.SendCustom(notificationParams);
	}

	string NotificationMessage(){ //always 12 hours 
		// Index 0 and any unknown index fall back to English.
		switch(language){
			case 1:return "¡Reproducir Ahora!";
			case 2:return "Jogue Agora!";
			case 3:return "Играть Cейчас!";
			case 4:return "今すぐプレー！";
			case 5:return "现在播放！";
			case 6:return "अब खेलते हैं!";
			case 7:return "Jetzt spielen!";
			case 8:return "지금 플레이!";
			case 9:return "Hemen Oyna!";
			case 10:return "Joue Maintenant!";
			case 11:return "Riproduci Ora!";
			default:return "Play Now!";}
	}

	string NotificationTitle(){
		switch(language){
			case 1:return "Es tiempo de guerra...";
			case 2:return "É tempo de guerra...";
			case 3:return "Это военное время...";
			case 4:return "それは戦争の時です...";
			case 5:return "是战时...";
			case 6:return "यह युद्ध का समय है...";
			case 7:return "Es ist kriegszeit...";
			case 8:return "전쟁 시간이야...";
			case 9:return "Şimdi Savaş Zamanı";
			case 10:return "C'est le temps de la guerre...";
			case 11:return "E'tempo di guerra...";
			default:return "It's War Time";}
	}

	public void ChangeLanguage(int i){
		// Picking the current language does nothing, so the notification is not rescheduled.
		if(language==i)return;
		activeFlag.sprite = flags[i];
		language = i;
		PlayerPrefs.SetInt("Language",language);
		localizer.SetTexts(language);
		SetLockedTexts();
		// Cancels every pending notification and schedules one with the new texts.
		NotificationManager.CancelAll();
		SetNotification();
	}

	public void StartGame(){
		SetPanels(false);
	}

	public void Exit(){
		// Saves the current volume before quitting.
		PlayerPrefs.SetFloat("Sound",AudioListener.volume);
		Application.Quit();
	}

	string Locked(){
		switch(language){
			case 1: return "Bloqueado";
			case 2: return "Bloqueado";
			case 3: return "Запертый";
			case 4: return "ロックされた";
			case 5: return "锁定";
			case 6: return "लॉक";
			case 7: return "Eingesperrt";
			case 8: return "잠김";
			case 9: return "Kilitli";
			case 10: return "Fermé";
			case 11: return "Bloccato";
			default: return "Locked";}
	}

	IEnumerator LoadAsync(int i){
		loadingPanel.SetActive(true);
		AsyncOperation operation = SceneManager.LoadSceneAsync(i);
		while(!operation.isDone)
		{
			// Yielding a plain value waits one frame, so the slider updates once per frame until
			// the load is done.
			yield return operation.isDone;
			loadingSlider.value = operation.progress;
		}
	}
}
