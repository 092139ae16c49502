/*
 * Holds inspector-set laser shooting parameters for an enemy and has no behaviour of its own.
 */
using UnityEngine;

public class EnemyShootType : MonoBehaviour
{

    public Laser laser;
    public float laserSpeed = 1f;
    public float laserDamage = 1f;
    [Range(0.01f, 3f)]
    public float shootFrequence = 1f;
    public int pauseAfterShoots = 1;
    public float pauseLength = 1f;
}
