using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quest n asks for amounts[n] kills of enemies[n] (English names); progress is saved, and a
/// finished quest moves on to the next.
/// </summary>
public class QuestManager : MonoBehaviour {

	public string[] enemies;
	public int[] amounts;
	public Text questText;
	EnemyLocalize localizer;
	int quest;
	int progress;

	void Start(){
		localizer = GetComponent<EnemyLocalize>();
		quest = PlayerPrefs.GetInt("QuestActive");
		progress = PlayerPrefs.GetInt("QuestProgress");
		SetQuestText();
	}

	/// <summary>
	/// Called by DeathManager with the killed creature's name; with no quest left nothing counts.
	/// </summary>
	public void KilledEnemy(string name){
		if(quest>=enemies.Length || name!=EnemyName())return;
		progress++;
		if(progress>=amounts[quest]){
			quest++;
			progress = 0;
			PlayerPrefs.SetInt("QuestActive",quest);
		}
		PlayerPrefs.SetInt("QuestProgress",progress);
		SetQuestText();
	}

	// The name as DeathManager gave it to the creatures: language 0 keeps the English one.
	string EnemyName(){return localizer.SetName(enemies[quest]);}

	void SetQuestText(){
		if(quest<enemies.Length)questText.text = EnemyName()+" "+progress+"/"+amounts[quest];
		else questText.text = "";
	}
}
