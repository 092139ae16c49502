/*
 * Describes one object to spawn, set in the inspector. EnemyCreate instantiates the prefab at the
 * fixed position and Euler rotation under the given parent. It then hands the chosen movement
 * mode, as text, and a last-object flag to the first of Enemy, ScorePoints or HealthPoints that
 * the new object carries.
 */
using UnityEngine;

[System.Serializable]
public class EnemyObject
{

    [Header("General Settings")]
    public SpawningObject enemyPrefab;
    [HideInInspector]
    public string listName = "Enemy";
    public float startDelay = 0f;

    [Header("Spawn Settings")]
    [Range(-5f, 5f)]
    public float xPosition = 0f;
    [Range(-3f, 3f)]
    public float yPosition = 0f;
    public float zPosition = 150f;
    public Vector3 spawnRotation = Vector3.zero;
	/// <summary>
	/// Set by EnemyCreate just before it is passed on. The texts equal the enum member names, and
	/// HealthPoints switches on exactly these strings.
	/// </summary>
	private string moving;
    public enum enumMovingBehaviour { Stay, StraightForward, MoveToCamera };
    public enumMovingBehaviour movingBehaviour;

	public void EnemyCreate(GameObject parent, bool isLastObject) {
		
		GameObject newSpawn = GameObject.Instantiate(enemyPrefab.gameObject, new Vector3(xPosition, yPosition, zPosition), Quaternion.Euler(spawnRotation) );
		newSpawn.transform.parent = parent.transform;

		switch (movingBehaviour) {
		    case (enumMovingBehaviour.Stay):
			    moving = "Stay";
			    break;
		    case (enumMovingBehaviour.StraightForward):
			    moving = "StraightForward";
			    break;
		    case (enumMovingBehaviour.MoveToCamera):
			    moving = "MoveToCamera";
			    break;
		}


        // Only the first matching component is set up. An object with none of the three is still
        // spawned, but it gets no movement mode and cannot mark the level as complete.
        if (newSpawn.GetComponent<Enemy>() != null)
        {
            if (isLastObject)
            {
                newSpawn.GetComponent<Enemy>().EnemySetup(moving, true);
            }
            else
            {
                newSpawn.GetComponent<Enemy>().EnemySetup(moving, false);
            }
        }else if (newSpawn.GetComponent<ScorePoints>() != null)
        {
            if (isLastObject)
            {
                newSpawn.GetComponent<ScorePoints>().SetMoving(moving, true);
            }
            else
            {
                newSpawn.GetComponent<ScorePoints>().SetMoving(moving, false);
            }
        }else if (newSpawn.GetComponent<HealthPoints>() != null)
        {
            if (isLastObject)
            {
                newSpawn.GetComponent<HealthPoints>().SetMoving(moving, true);
            }
            else
            {
                newSpawn.GetComponent<HealthPoints>().SetMoving(moving, false);
            }
        }
    }

}
