/*
 * SpawnStart walks the waves in order. Before each wave it waits that wave's startDelay plus the
 * summed enemy start delays of the wave before it, then creates the wave if the game is not over,
 * passing true only for the last one. GetLevelDuration sums the same delays; for example, wave
 * delays 2 and 3 with enemy delays 1+1 and 2 give 9 s.
 */
using UnityEngine;

public class SpawningMasterLevel : MonoBehaviour
{
    public WaveObject[] waves;

    public MonoBehaviour mono;


    GameController GameController;

    public void SpawnStart()
    {
        GameController = FindObjectOfType<GameController>();
        StartCoroutine(WaveDelay());
    }
    
    System.Collections.IEnumerator WaveDelay()
    {
        for (int i = 0; i < waves.Length; i++)
        {
            // How long lasts the last Wave
            float waveDuration = 0;
            if (i > 0)
            {
                for (int j = 0; j < waves[i - 1].enemies.Length; j++)
                {
                    waveDuration += waves[i - 1].enemies[j].startDelay;
                }
            }

            yield return new WaitForSeconds(waves[i].startDelay + waveDuration);

            if (!GameController.isGameOver)
            {
                if (i == waves.Length - 1)
                {
                    // Waves are created under this object's parent, so it must have one.
                    waves[i].WaveCreate(mono, transform.parent.gameObject, true);
                } else
                {
                    waves[i].WaveCreate(mono, transform.parent.gameObject, false);
                }
            }
        }
    }

    public float GetLevelDuration()
    {
        float levelDuration = 0;

        // look at every wave until last wave
        for (int i = 0; i < waves.Length; i++)
        {
            // Add Wave Delay
            levelDuration += waves[i].startDelay;

            // Add Delay of Enemies in this Wave
            for (int j = 0; j < waves[i].enemies.Length; j++)
            {
                levelDuration += waves[i].enemies[j].startDelay;
            }
        }

        return levelDuration;
    }
}
