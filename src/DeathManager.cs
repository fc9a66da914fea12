/*
 * Keeps creatures near the player present in the scene and spreads news of deaths. Check runs once
 * a second and activates each creature only while it is within range and its alive flag is set.
 * CreatureDead lets every creature and companion drop the dead transform, and kills by the player
 * feed quests and bonuses. Energy bar sliders are pooled the same way as damage labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeathManager : MonoBehaviour {
	
	public Creature[] creatures;
	public Companion[] companions;
	EnemyLocalize localizer;
	Transform player;
	public GameObject pooledSlider;
	Transform canvas;
	QuestManager quester;
	PrefsManager prefser;
	public float range = 120f;
	 
	List<GameObject> pool = new List<GameObject>();

	void Start(){
		quester = GetComponent<QuestManager>();
		prefser = GetComponent<PrefsManager>();
		canvas = GameObject.Find("World Canvas").transform;
		pool.Add(pooledSlider);
		localizer = GetComponent<EnemyLocalize>();
		player = GameObject.FindGameObjectWithTag("Player").transform;
		InvokeRepeating("Check",0f,1f);
		int lang = PlayerPrefs.GetInt("Language");
		if(lang>0){
			for(int i = 0; i < creatures.Length; i++){
				// For any language other than 0, each creature object is renamed to its translated
				// name, and later quest reports use that name.
				creatures[i].transform.name = localizer.SetName(creatures[i].transform.name);
			}
		}
	}

	void Check(){
		for(int i = 0; i < creatures.Length;i++){
			// Reactivation runs Creature.OnEnable, which resets the creature to its spawn point.
			// With range 120, a creature 130 units away is switched off.
			creatures[i].gameObject.SetActive(Vector3.Distance(creatures[i].transform.position,player.position)<range && creatures[i].alive);
		}
	}

	public void CreatureDead(Transform t, bool killedByPlayer,float h){
		for(int i = 0; i<creatures.Length;i++){
			creatures[i].TargetDead(t);
		}
		for(int i = 0; i<companions.Length;i++){
			companions[i].TargetDead(t);
		}
		if(killedByPlayer){
			quester.KilledEnemy(t.name);
			prefser.AddBonuses(h,t);
		}
	}

	public EnergyBarFollowObject AddSlider(){
		GameObject g = GetPooledSlider();
		g.SetActive(true);
		return g.GetComponent<EnergyBarFollowObject>();
	}

	public GameObject GetPooledSlider(){
		for(int i = 0; i<pool.Count;i++){
			if(!pool[i].activeInHierarchy){
				return pool[i];
			}
		}
		// Clones join the pool and stay in it; deactivating a slider frees it for reuse.
		GameObject g = Instantiate(pooledSlider) as GameObject;
		g.transform.SetParent(canvas,false);
		pool.Add(g);
		return g;
	}
}
