/*
 * Pools floating damage labels under the World Canvas. SendNumber reuses the first inactive label
 * or instantiates a new one, then sets it up through DamageFollow and shows it. Deactivating a
 * label returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageManager : MonoBehaviour {

	public GameObject number;
	Transform canvas;

	List<GameObject> numberPool = new List<GameObject>();

	void Start(){
		canvas = GameObject.Find("World Canvas").transform;
		// The template itself is the first pool entry, so it is reused before any clone is made.
		numberPool.Add(number);
	}

	public void SendNumber(Transform t, string txt, float offset,Color color){
		GameObject g = GetPooledNumber();
		g.GetComponent<DamageFollow>().SetValues(t,txt,offset,color);
		g.SetActive(true);
	}

	GameObject GetPooledNumber(){
		for(int i = 0; i<numberPool.Count;i++){
			if(!numberPool[i].activeInHierarchy){
				return numberPool[i];
			}
		}
		GameObject g = Instantiate(number) as GameObject;
		g.transform.SetParent(canvas,false);
		numberPool.Add(g);
		return g;
	}
}
