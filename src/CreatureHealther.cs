/*
 * Tracks a creature's hit points and refills them from health on each enable. A lethal hit
 * triggers Creature.Death and a DeathManager report. A pooled energy bar is taken while the player
 * is inside detection and updated on every hit.
 */
using UnityEngine;

public class CreatureHealther : MonoBehaviour {

	Creature creature;
	[HideInInspector]public float health;
	float currentHealth;
	DeathManager deathManager;
	EnergyBarFollowObject energyBar;
	float offset;

	void Start(){
		deathManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<DeathManager>();
		creature = GetComponent<Creature>();
		offset = creature.GetHeight();
	}

	void OnEnable(){
		currentHealth = health;
	}

	public void GetDamage(Transform attacker, float amount){
		// Hits after death are ignored, so Death and the report run only once.
		if(currentHealth<=0f) //already dead
			return;
		currentHealth -= amount;
		creature.AttackedBy(attacker);
		if(currentHealth<=0f){
			currentHealth = 0f;
			creature.Death();
			// Passes the maximum health; a Player or Companion tag on the attacker marks the kill
			// for bonuses.
			deathManager.CreatureDead(transform, (attacker.tag=="Player"||attacker.tag=="Companion"),health); //tell the manager you are dead; bonus if player killed
			// The bar stays visible for 2 seconds after death; PlayerExit skips dead creatures and
			// leaves the bar to this call.
			Invoke("DisableEnergyBar",2f);
		}else{
			creature.PlayHitSound();
		}
		if(energyBar)energyBar.ChangeValue(currentHealth, health);
	}

	public void PlayerEnter(){ //called by creatureDetection
		energyBar = deathManager.AddSlider();
		energyBar.SetFirstValue(currentHealth, health, offset, creature.level, transform);
	}

	public void PlayerExit(){
		if(currentHealth>0f)DisableEnergyBar();
	}

	void DisableEnergyBar(){
		if(energyBar){
			energyBar.gameObject.SetActive(false);
			energyBar = null;
		}
	}
}
