using UnityEngine;

public class PlayerDamager : MonoBehaviour
{   
    GameObject extraDamage;
    float damage;
    Transform player;

    //Przy wejściu w trigger-a
    void OnTriggerEnter(Collider other)
    {
        if(other.tag != "Player")
        {
            //Zadaj obliczone obrażenia
            other.GetComponent<CreatureHealther>().GetDamage(player, RandomDamage());
        }
    }

    //Oblicz jakie obrażenia otrzyma przeciwnik
    int RandomDamage()
    {
        float multiplier = 1;
        if(extraDamage.activeInHierarchy)//Jeśli przedmiot aktywny zwiększ obrażenia
        {
            multiplier = 2;
        }
        // Damage is the base ±10%, then multiplied and truncated; e.g. base 10 with the bonus item
        // active gives 18 to 22.
        return (int)(Random.Range(damage * 0.9f, damage * 1.1f) * multiplier);//Oblicz losowe obrażenia po uwzględnieniu mnożnika
    }

    //Ustal jaka bazowa ilość obrażeń będzie zadana
    public void SetDamage(float f)
    {
        // The player is looked up only on the first call; later calls just replace the base
        // damage.
        if(!player)
        {
            player = GetComponentInParent<Player>().transform;
            extraDamage = player.GetComponent<Player>().extraDamage;//Dostęp do przedmiotu z poziomu sktyptu Player.cs
        }
        damage = f;
    }
}
