/*
 * Health pickup. SetMoving, called by the spawner, stores the movement mode and caches the player,
 * the controller and the world speed at spawn time. Until the player's trigger touches it, it
 * moves by that mode on each physics step. After that it homes in and, within 0.3 units, adds its
 * health to the player, spawns the absorb effect with its sound and destroys itself.
 */
using UnityEngine;

public class HealthPoints : SpawningObject
{
    public int health;
    
    private bool gotoPlayer = false;
    private GameObject player;
    private GameController GameController;
    /// <summary>
    /// Copied once, so later increases in world speed do not affect this pickup.
    /// </summary>
    private float worldSpeed;
    private string moving;
    public GameObject absorbAnimation;
    public AudioClip absorbSound;

   

    public void SetMoving(string movingBehaviour, bool isLastObject)
    {
        
        moving = movingBehaviour;
        GameController = FindObjectOfType<GameController>();
        if (FindObjectOfType<Player>() != null)
        {
            player = FindObjectOfType<Player>().gameObject;

        }
        worldSpeed = GameController.worldSpeed;

        if (isLastObject)
        {
            // Registering ties the end of the level to this pickup's destruction.
            GameController.MarkLevelComplete(gameObject);
        }
    }
    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
            gotoPlayer = true;
            // Turning off the sphere collider prevents repeated triggers while the pickup homes
            // in.
            GetComponent<SphereCollider>().enabled = false;
        }
    }

    void FixedUpdate()
    {
        
        if(gotoPlayer && FindObjectOfType<Player>() != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, 10f * Time.deltaTime);
            if(Vector3.Distance(transform.position, player.transform.position) < 0.3f)
            {
                player.GetComponent<Player>().AddHealth(health);
                GameObject absorb = Instantiate(absorbAnimation, player.transform.position, Quaternion.identity);
                AudioSource sound = absorb.GetComponent<AudioSource>();
                sound.PlayOneShot(absorbSound);
                Destroy(gameObject);
            }
        }
        else
        {
            switch (moving)
            {
                case ("Stay"):

                    break;
                case ("StraightForward"):
                    // Translate uses local axes, so this follows the spawn rotation; MoveToCamera
                    // instead moves along world minus z.
                    transform.Translate(Vector3.forward * worldSpeed * Time.deltaTime);
                    break;
                case ("MoveToCamera"):
                    transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - (worldSpeed * Time.deltaTime));
                    break;
            }
        }
        
    }
}
