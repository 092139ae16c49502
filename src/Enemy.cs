/*
 * Runs one enemy. EnemySetup, called after spawning, stores the movement mode, copies the world
 * speed and collects the child transforms. FixedUpdate then moves the enemy each physics step and
 * fades a shield shader through the _ShieldPower material value. OnTriggerEnter applies damage and
 * either destroys the enemy with explosion, sound, points and optional camera shake, or raises the
 * shield, which ShieldDespawn fades out after a delay. The shared shield flags make the fade-out
 * wait until the fade-in is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EZCameraShake;

public class Enemy : SpawningObject {
	[Header("General Settings")]
	public string enemyName;
	private float fullHealth;
	public float health = 1f;
	public float shakeIntensity = 1f;
	private float objectDespawnTime = 0.2f;
	public int points;
	public EnemyShootType enemyShootType;
	private int  shootCount;
	private bool shootAble = true;
	public bool hasChildRenderer;
	
	// References
	private GameController GameController;
	
	[Header("Collision")]
	public float collisionShakeIntensity = 1f;
	
	[Header("Destruction")]
	public bool notDestroyable;
	public bool shakeCameraOnDestroy;
	private float shieldDespawnTime = 0.5f;
	public GameObject destroyExplosion;
	public AudioClip destroySound;
	private AudioSource sound;
	private float shieldTransitionInSpeed = 3f;
	private float shieldTransitionOutSpeed = 0.5f;
	private bool isDestroyed;
	
	[Header("Movement Settings")]
	public float additionalSpeed;
	private float worldSpeed;
	private string moving;
	
	// References
	private Transform[] childs;
	/// <summary>
	/// Matches childs by index: only slots whose transform has the EnemyLaserCannon tag hold an
	/// object, and the rest stay null.
	/// </summary>
	private GameObject[] laserCannons;
	
	/// <summary>
	/// Shield fade flags, set by OnTriggerEnter and ShieldDespawn and cleared by FixedUpdate once a
	/// fade reaches its end.
	/// </summary>
	private bool setShieldActive;
	private bool setShieldInactive;
	
	void Start () {
		GameController = FindObjectOfType<GameController> ();
	}
	
	public void EnemySetup (string movingBehaviour, bool isLastObject) {
		// Called right after Instantiate, before Start has run.
		GameController = FindObjectOfType<GameController> ();
		fullHealth = health;
		moving = movingBehaviour;
		if(GameController != null) {
			this.worldSpeed = this.GameController.worldSpeed;
		}
		
		// Includes this object's own transform at index 0, which is why the shield code starts at
		// index 1.
		childs = GetComponentsInChildren<Transform> ();
		laserCannons = new GameObject[childs.Length];
		
		for(var i = 0; i < childs.Length; i++) {
			if(childs[i].CompareTag("EnemyLaserCannon")) {
				laserCannons[i] = childs[i].gameObject;
			}
		}
		
		if(isLastObject) {
			GameController.MarkLevelComplete (gameObject);
		}
	}
	
	void FixedUpdate () {
		// Read every step so that changes to the controller's world speed take effect at once; a
		// moving value not listed below leaves the enemy still.
		worldSpeed = this.GameController.worldSpeed;
		
		switch (moving) {
			case "Stay": //Do nothing
				break;
			case "StraightForward": //Move straightforward
				// Translate works in local space here, so the enemy moves along its own facing,
				// unlike the world z movement below.
				transform.Translate (Vector3.forward * (worldSpeed + additionalSpeed) * Time.deltaTime);
				break;
			case "MoveToCamera": //Move towards the camera
				transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z - (worldSpeed + additionalSpeed) * Time.deltaTime);	
				break;
		}
		
		// Render animated Shield In
		if (setShieldActive) {
			float power;
			if (hasChildRenderer) {
				// The first child's material gives the starting value for every tagged child.
				power = childs[1].gameObject.GetComponent<Renderer> ().materials [0].GetFloat ("_ShieldPower");
				power += shieldTransitionInSpeed * Time.deltaTime;
				for(var i=1; i<childs.Length; i++) {
					if(childs[i].gameObject.CompareTag ("Enemy"))
					{
						childs[i].gameObject.GetComponent<Renderer>().materials[0].SetFloat ("_ShieldPower", power);
					}
				}
			}
			else {
				power = GetComponent<Renderer> ().materials [0].GetFloat ("_ShieldPower");
				power += shieldTransitionInSpeed * Time.deltaTime;
				GetComponent<Renderer> ().materials [0].SetFloat ("_ShieldPower", power);
			}
			
			// At 3 per second, a fade from 0 reaches 1 in about a third of a second; power is not
			// clamped, so the last step can leave it slightly above 1.
			if (power >= 1) {
				setShieldActive = false;
			}
		}
		
		// Render animated Shield Out
		if (setShieldInactive && !setShieldActive) {
			float power;
			if (hasChildRenderer) {
				power = childs[1].gameObject.GetComponent<Renderer> ().materials [0].GetFloat ("_ShieldPower");
				power -= shieldTransitionOutSpeed * Time.deltaTime;
				for(var i=1; i<childs.Length; i++) {
					if(childs[i].gameObject.CompareTag ("Enemy"))
					{
						childs[i].gameObject.GetComponent<Renderer>().materials[0].SetFloat ("_ShieldPower", power);
					}
				}
			}
			else {
				power = GetComponent<Renderer> ().materials [0].GetFloat ("_ShieldPower");
				power -= shieldTransitionOutSpeed * Time.deltaTime;
				GetComponent<Renderer> ().materials [0].SetFloat ("_ShieldPower", power);
			}
			
			if (power <= 0) {
				setShieldInactive = false;
			}
		}
	}
	
	IEnumerator ShieldDespawn () {
		// Delay before the fade-out, started on each hit the enemy survives.
		yield return new WaitForSeconds (shieldDespawnTime);
		setShieldInactive = true;
	}
	
	void OnTriggerEnter (Collider c) {
		if(c.gameObject.CompareTag ("PlayerLaser") || c.gameObject.CompareTag ("Player")) {
			if(!notDestroyable) {
				if(c.gameObject.CompareTag ("PlayerLaser")) {
					health -= c.gameObject.GetComponent<LaserMovement> ().thisDamage;
				}
				
				if(c.gameObject.CompareTag ("Player")) {
					health -= 1f;
				}
				
				// The enemy dies at 1 or below, not at 0: with health 3, a laser of damage 2
				// leaves 1 and destroys it.
				if(health <= 1) {
					// Stops further hits in the 0.2 seconds before Destroy removes the object, so
					// points and the explosion happen only once.
					if(!isDestroyed) {
						var particles = Instantiate (destroyExplosion, transform.position, transform.rotation);
						particles.GetComponent<ParticleAutoDestroy>().SetSpeed(additionalSpeed);
						// The explosion object's AudioSource plays the sound, so the sound is not
						// cut off when this object is removed.
						var sound = particles.GetComponent<AudioSource>();
						sound.PlayOneShot (destroySound);
						GameController.AddPoints (points, this.gameObject);
						if(shakeCameraOnDestroy) {
							CameraShaker.Instance.ShakeOnce (2f * shakeIntensity, 2f * shakeIntensity, 0.5f, 0.5f);
						}
						Destroy (this.gameObject, objectDespawnTime);
						isDestroyed = true;
					}
				}
				else {
					// Cancels a running fade-out so the shield fades back in from its current
					// power.
					setShieldInactive = false;
					setShieldActive = true;
					StartCoroutine ("ShieldDespawn");
				}
			}
		}
	}
}
