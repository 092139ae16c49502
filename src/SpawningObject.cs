/*
 * Base class for spawned objects; its Start and Update are empty.
 */
using UnityEngine;

public class SpawningObject : MonoBehaviour
{
    void Start()
    {		
	}

    void Update()
    {
    }
}
