using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Countdown : MonoBehaviour//Odliczanie czasu
{
    Text txt;//Tekst który ma być odliczany
    public int start;//Od jakiej sekundy odliczać
    public string plus;//Ciąg znaków wyświetlany po numerze

    void Awake()
    {
        txt = GetComponent<Text>();//Uzyskaj komponent Text
    }

    void OnEnable()
    {
        StartCoroutine("Count");
    }

    IEnumerator Count()
    {
        txt.text = start + plus;
        // Shows start, then each lower number one second apart; e.g. start 3 shows 3, 2, 1 and
        // hides after three seconds.
        for (int i = start - 1; i > 0; i--)
        {
            yield return new WaitForSeconds(1);
            txt.text = i + plus;
        }
        yield return new WaitForSeconds(1);
        // Hiding the parent ends the count; enabling again restarts it from start.
        transform.parent.gameObject.SetActive(false);//Ukryj obiekt wyżej w hierarchii
    }
}
