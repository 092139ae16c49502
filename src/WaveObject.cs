using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Contains all variables of one wave, is serializeable to change this in editor.
/// </summary>
[System.Serializable]
public class WaveObject {
	public string name;
	public float startDelay;
	public EnemyObject [] enemies;

	public WaveObject(){
	}
	
	/// <summary>
	/// This creates the enemies within the wave
	/// </summary>
	/// <param name="mono">a reference to the class of the spawn, as coroutines are used in this class an reference is needed</param>
	public void WaveCreate(MonoBehaviour mono, GameObject parent, bool isLastWave){
		// The coroutine runs on mono, so it stops if that object is disabled or destroyed.
		mono.StartCoroutine (SpawnDelay (parent, isLastWave));
	}


	// creates the enemies according within the wave
	// after they are created the delay time is waited before the next enemy is created
	IEnumerator SpawnDelay(GameObject parent, bool isLastWave){
		for(int i = 0;i<enemies.Length;i++){
			// Each delay is waited before its own enemy, so the first enemy also waits. An empty
			// array spawns nothing.
			yield return new WaitForSeconds(enemies[i].startDelay);
			// Only the final enemy of the last wave is created with true.
			if(i == enemies.Length - 1 && isLastWave){
				enemies [i].EnemyCreate (parent, true);
			} else {
				enemies [i].EnemyCreate (parent, false);
			}
		}
	}
}
