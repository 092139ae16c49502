/*
 * Keeps one high score per difficulty for the active scene, stored as a three-int array under
 * "Highscore " plus the scene name. Initialize must run first, because it sets the level and the
 * 1-based difficulty, which selects slot difficulty - 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerPrefController : MonoBehaviour
{
    string level;
    int difficulty; 
    int[] highscore;

    public void Initialize()
    {
        level = SceneManager.GetActiveScene().name;
        difficulty = PlayerPrefs.GetInt("difficulty");
        if (!PlayerPrefs.HasKey("Highscore "+level))
        {
            highscore = new int[3];
            PlayerPrefsX.SetIntArray("Highscore " + level, highscore);            
        } 
    }
	
    public void setScore(int score)
    {
        highscore = PlayerPrefsX.GetIntArray("Highscore " + level);
        // Only a strictly higher score overwrites the slot; an equal score leaves the stored array
        // untouched.
        if(score > highscore[difficulty -1])
        {
            highscore[difficulty - 1]= score;
            PlayerPrefsX.SetIntArray("Highscore " + level, highscore);  
        }        
    }

    public int getHighscore()
    {
        return PlayerPrefsX.GetIntArray("Highscore " + level)[difficulty-1];
    }
}
