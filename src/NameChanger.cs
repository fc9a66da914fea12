using UnityEngine;
using UnityEngine.UI;

public class NameChanger : MonoBehaviour//Zapis wpisywanych do pola nazw
{
    InputField field;//Pole do wpisania danych
    public Text text;//Tekst zawierający zaproponowane nazwy
    string nm;//Wpisana nazwa

    public void Initialize()//Uruchomienie przed pierwszym wywołaniem
    {
        field = GetComponent<InputField>();

        // The object name is the save key, so fields with the same name share one saved value.
        nm = PlayerPrefs.GetString(transform.name);
        field.text = nm;
        SetTexts();
    }

    public void ChangeName(string s)
    {
        // Unchanged text is not saved again.
        if(nm == s)//Nic nie zmieniono
        {
            return;
        }
        nm = s;//Ustaw zmienioną nazwę
        PlayerPrefs.SetString(transform.name, s);//Zapisz zmienioną nazwę
        SetTexts();
    }

    void SetTexts()
    {
        text.text = nm;//Ustaw nazwę w innym polu tekstowym
    }
}
