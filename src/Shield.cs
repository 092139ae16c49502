/*
 * A shield object that destroys its own GameObject shieldDespawnTime seconds after it starts.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
    public Material shieldStrong;
    public Material shieldWeak;

    public GameObject destroyAnimation;

    public float shieldDespawnTime;


    void Start()
    {
        StartCoroutine("ShieldDespawn");
    }

    System.Collections.IEnumerator ShieldDespawn()
    {
        yield return new WaitForSeconds(shieldDespawnTime);
        Destroy(gameObject);
    }


}
