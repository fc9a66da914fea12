/*
 * Looks up translated names. Each Loc row holds one name per language index, and the English entry
 * at index 0 is the key. The language read in Awake selects the column, and a name with no match
 * yields ERROR.
 */
using UnityEngine;

public class EnemyLocalize : MonoBehaviour {

	[System.Serializable]
	public class Loc{
		/// <summary>
		/// Twelve slots, one for each language index 0 to 11.
		/// </summary>
		public string[] values = new string[12];
	}
	public Loc[] creatures;
	public Loc[] collects;
	int lang;

	void Awake(){
		lang = PlayerPrefs.GetInt("Language");
	}

	public string SetName(string name){
		for(int i=0;i<creatures.Length;i++){
			if(name == creatures[i].values[0]){ //index 0 is always english
				return creatures[i].values[lang];
			}
		}
		return "ERROR";
	}

	public string SetCollect(string name){
		for(int i=0;i<collects.Length;i++){
			if(name == collects[i].values[0]){ //index 0 is always english
				return collects[i].values[lang];
			}
		}
		Debug.Log("Error");
		return "ERROR";
	}
}
