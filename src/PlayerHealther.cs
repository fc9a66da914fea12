using UnityEngine;
using UnityEngine.UI;

public class PlayerHealther : MonoBehaviour
{
    bool isPlayer;//Czy obiekt jest graczem?
    Player player;//Komponent Player
    Companion companion;//Komponent Companion
    float health;//Maksymalna ilość punktów życia
    float currentHealth;//Aktualna ilość punktów życia
    float healthValue;
    
    public Image healthSlider;//Zmniejszający się wypełniacz dostępny w UI
    public Text healthText;//Tekst pokazujący ile punktów życia obecnie posiada obiekt
    DeathManager deathManager;//Komponent DeathManager

    float burnSpeed = 5;//Prędkość w jakiej znika wypełniacz UI

    void Start()
    {
        deathManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<DeathManager>();//Uzyskaj komponent DeathManager

        isPlayer = transform.tag == "Player";//Czy obiekt posiadający skrypt jest graczem?
        if(isPlayer)
        {
            player = GetComponent<Player>();//Uzyskaj komponent Player
        }
        else
        {
            companion = GetComponent<Companion>();//Uzyskaj komponent Companion
        }
    }

    //Ustawia maksymalną ilość punktów życia
    public void SetHealth(int value)
    {
        health = value;//Wartość maksymalna
        currentHealth = health;//Wartość aktualna
        SetHealthDetails();
    }

    void OnEnable()
    {
        // Regen starts one second after enabling and repeats every second until death cancels it.
        InvokeRepeating("Regen", 1, 1);//Wywołuj co sekunde metodę Regen zaczynając po 1 sekundzie
        // Enabling refills health to the maximum last given to SetHealth.
        currentHealth = health;//Uzupełnij punkt życia
        SetHealthDetails();
    }

    void Update()
    {
        // Each frame the fill closes a fraction of the gap, so the bar eases toward the new value
        // instead of jumping.
        healthSlider.fillAmount = Mathf.Lerp(healthSlider.fillAmount, healthValue, burnSpeed * Time.deltaTime);//Aktualizuj graficzne przedstawienie życia
    }

    //Ustaw tekst przedstawiający przedstawiający ilość punktów życia
    void SetHealthDetails()
    {
        healthText.text = currentHealth + " / " + health;//Ustaw tekst przedstawiający punkty życia
        // Fill fraction from 0 to 1; e.g. 30 of 120 gives 0.25.
        healthValue = currentHealth / health;
    }

    //Dodaje życie po przez zmniejszenie obrażeń lub uzupełnienie punktami życia
    public void AddHealth(float amount)
    {
        if(currentHealth <= 0)//Jeżeli karta punktów życia jest pusta zatrzymaj
        {
            return;
        }

        if(!isPlayer)//Jeżeli obiekt nie jest graczem zmniejsz ilość otrzymywanego leczenia
        {
            // Companions get half, truncated; e.g. 5 heals 2.
            amount = (int)(amount / 2);
        }

        currentHealth += amount;//Dodaj punkty życia

        if(currentHealth > health)//Przekroczono maksymalną ilość punków życia
        {
            currentHealth = health;
        }
        SetHealthDetails();
    }

    //Otrzymano obrażenia
    public void GetDamage(float amount)
    {
        // Hits after death are ignored, so death handling runs only once.
        if(currentHealth <= 0)//Jeżeli karta punktów życia jest pusta zatrzymaj
        {
            return;
        }

        currentHealth -= amount;//Zmniejsz ilość punktów życia o otrzymaną ilość

        // The death manager is told first, then health is clamped to zero and regeneration stops,
        // so the object stays dead.
        if(currentHealth <= 0)//Jeżeli spadnie do zera lub poniżej
        {
            deathManager.CreatureDead(transform, false, 0f);//Wywołaj manager śmierci i przekaż mu dane
            currentHealth = 0;
            if(isPlayer)//Jeśli obiekt jets graczem
            {
                player.Death();
            }
            else//Jeżeli obiekt nie jest graczem
            {
                companion.Death();
            }
            CancelInvoke("Regen");//Zatrzymaj regenerację
        }
        else
        {
            //Dźwięk trafienia
            if(isPlayer)
            {
                player.PlayHitSound();//Dźwięk trafień dla Gracza
            }
            else
            {
                companion.PlayHitSound();//Dźwięk trafień dla towarzyszy
            }
        }

        SetHealthDetails();
    }

    //Regeneracja punktów życia
    void Regen()
    {
        // One point per second up to the maximum; at zero there is no regeneration.
        if(currentHealth > 0 && currentHealth < health)//Jeżeli aktualne życie jest większe od zera i mniejsze niż maksymalna ilość życia
        {
            currentHealth++;
            SetHealthDetails();
        }
    }
}
