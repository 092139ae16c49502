/*
 * Plays the player's death sequence. StartGameOver turns the camera and starts GetDestroyed, which
 * after 2.5 s spawns the explosion one unit ahead of the ship on z, plays the sound, shakes the
 * camera and destroys the player.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour {

    private GameObject cameraFocus;
    private GameController gameController;
	
    public void StartGameOver(GameObject player, GameObject playerExplosion, AudioClip destroySound, GameObject camFocus, GameController gc)
    {
        cameraFocus = camFocus;
        cameraFocus.GetComponent<Animator>().speed = 1.2f;
        cameraFocus.GetComponent<Animator>().Play("GameOverCameraTurn");
        StartCoroutine(GetDestroyed(player, playerExplosion, destroySound));
        // GetDestroyed first reads this after its 2.5 s wait, so setting it after StartCoroutine
        // still comes first.
        gameController = gc;
    }

    IEnumerator GetDestroyed(GameObject player, GameObject playerExplosion, AudioClip destroySound)
    {
        yield return new WaitForSeconds(2.5f);
        GameObject.Instantiate(playerExplosion, new Vector3(player.transform.position.x,player.transform.position.y, player.transform.position.z+1), player.transform.rotation);
        AudioSource sound = player.GetComponentInParent<AudioSource>();
        sound.PlayOneShot(destroySound);
        EZCameraShake.CameraShaker.Instance.ShakeOnce(12f, 20f, 0.4f, 4f);
        Destroy(player, 0.5f);
        yield return new WaitForSeconds(0.5f);
        //Slowmo
        Time.timeScale = 0.5f;
        yield return new WaitForSeconds(0.5f);
        gameController.GoToHighscoreScreen (true);
        StartCoroutine(ResetTimeScale());
    }

    IEnumerator ResetTimeScale()
    {
        yield return new WaitForSeconds(2f);
        Time.timeScale = 1;
    }
}
