/*
 * A score pickup that drifts with the world until the player's trigger touches it, then homes in
 * on the player and credits its points. SetMoving must be called before FixedUpdate moves it,
 * since it fetches the GameController and world speed and sets the drift mode. The last object
 * also reports level completion there.
 */
using UnityEngine;

public class ScorePoints : SpawningObject
{
    public int points;
    bool gotoPlayer;
    GameObject player;
    GameController GameController;
    float worldSpeed;
    string moving;

    public GameObject absorbAnimation;
    public AudioClip absorbSound;

    public void SetMoving(string movingBehaviour, bool isLastObject)
    {
        moving = movingBehaviour;
        GameController = FindObjectOfType<GameController>();
        worldSpeed = GameController.worldSpeed;

        if (isLastObject)
        {
            GameController.MarkLevelComplete(gameObject);
        }
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
            player = c.gameObject;
            gotoPlayer = true;
            // Hide the Collider to avoid that this Methode will proceed a second time
            GetComponent<SphereCollider>().enabled = false;
        }
    }

    void FixedUpdate()
    {
        if (gotoPlayer)
        {
            // Homes in at 10 units per second. Within 0.3 units, it credits its points once and
            // destroys itself.
            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, 10 * Time.deltaTime);

            if (Vector3.Distance(transform.position,player.transform.position) < 0.3f)
            {
                GameController.AddPoints(points, gameObject);
                // Animation & Sound at Collection of Score
                GameObject grab = Instantiate(absorbAnimation, player.transform.position, Quaternion.identity);
                AudioSource source = grab.GetComponent<AudioSource>();
                source.PlayOneShot(absorbSound);

                Destroy(gameObject);
            }
        } else
        {
            // An unset or unknown mode leaves the pickup still, as "Stay" does. StraightForward
            // moves along its own forward axis, while MoveToCamera moves along world -z.
            switch (moving)
            {

                case "Stay":
                    break;

                case "StraightForward":
                    transform.Translate(Vector3.forward * worldSpeed * Time.deltaTime);
                    break;

                case "MoveToCamera":
                    transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - (worldSpeed * Time.deltaTime));
                    break;
            }
        }

               
    }
}
