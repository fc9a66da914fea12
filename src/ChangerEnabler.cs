using UnityEngine;

public class ChangerEnabler : MonoBehaviour//Wywoływanie metod przy uruchominiu obiektu, zamiast przyciskania przycisku
{
    public NameChanger[] changers;

    void Awake()
    {
        for(int i = 0; i < changers.Length; i++)
        {
            changers[i].Initialize();
        }
        // Only this component is removed, once every changer has loaded its saved name.
        Destroy(this);
    }
}
