using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu texts in the twelve languages: values[i] holds the translations of texts[i], English first,
/// in MainMenu's language order.
/// </summary>
public class Localizer : MonoBehaviour {

	public Text[] texts;
	public EnemyLocalize.Loc[] values;

	public void SetTexts(int language){
		for(int i = 0; i < texts.Length; i++){
			texts[i].text = values[i].values[language];
		}
	}
}
