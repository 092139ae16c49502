using UnityEngine;
using System.Collections;

/// <summary>
/// Contains all variables of one wave, is serializeable to change this in editor.
/// </summary>
public class WaveObjectEndless : MonoBehaviour{
	public EnemyObject [] enemies;

	/// <summary>
	/// This creates the enemies within the wave
	/// </summary>
	public void WaveCreate(){		
		// Get the Spawn initialized
		StartCoroutine (SpawnDelay ());
	}

	// creates the enemies according within the wave
	// after they are created the delay time is waited before the next enemy is created
	IEnumerator SpawnDelay(){
		// Each enemy waits its own startDelay before spawning under this object. An empty array
		// spawns nothing.
		for(int i = 0; i < enemies.Length; i++){
			yield return new WaitForSeconds (enemies [i].startDelay);
			enemies [i].EnemyCreate (this.gameObject, false);
		}
	}
}
