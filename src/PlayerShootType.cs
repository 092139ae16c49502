/*
 * Inspector settings for the player's shot: the laser, its speed, the cooldown between shots and
 * the sounds.
 */
using UnityEngine;

public class PlayerShootType : MonoBehaviour
{
    [Header("Laser Settings")]
    public Laser laser;

    public float laserSpeed = 1f;

    [Range(0.01f, 1f)]
    public float shootFrequence = 1f;    

    public AudioClip laserSoundSmall;
    public AudioClip laserSoundBig;
    public AudioClip laserSoundCharging;
}
