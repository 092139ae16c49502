/*
 * SpawnStart finds the GameController and starts a loop that picks a random wave from the list for
 * the current difficulty (1 easy, 2 medium, 3 hard). It instantiates the wave under this object
 * and calls its WaveCreate. The next wave follows after the sum of the chosen wave's enemy start
 * delays; for example, delays of 1, 2 and 0.5 give 3.5 s. The loop ends once the game is over.
 */
using UnityEngine;

public class SpawningMasterEndless : MonoBehaviour
{
    public WaveObjectEndless[] wavesEasy;
    public WaveObjectEndless[] wavesMedium;
    public WaveObjectEndless[] wavesHard;
    WaveObjectEndless[] waves;

    GameController GameController;

    public void SpawnStart()
    {
        GameController = FindObjectOfType<GameController>();        
        StartCoroutine(WaveDelay());
    }
	
	System.Collections.IEnumerator WaveDelay()
    {
        if (GameController.GetDifficulty() == 3)
        {
            waves = wavesHard;
        } else if(GameController.GetDifficulty() == 2)
        {
            waves = wavesMedium;
        } else if(GameController.GetDifficulty() == 1)
        {
            waves = wavesEasy;
        }

        int r = Random.Range(0, waves.Length);                

        float waveDuration = 0;
        for (int j = 0; j < waves[r].enemies.Length; j++)
        {
            waveDuration += waves[r].enemies[j].startDelay;            
        }

        if (!GameController.isGameOver)
        {
            //Instantiate current Wave
            GameObject newWave = Instantiate(waves[r].gameObject, transform.position, Quaternion.identity);
            newWave.transform.parent = transform;
            newWave.GetComponent<WaveObjectEndless>().WaveCreate();

            yield return new WaitForSeconds(waveDuration);
            StartCoroutine(WaveDelay());

        }
    }
}
