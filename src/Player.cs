/*
 * Flies the player ship by device tilt and fires its lasers. FixedUpdate subtracts a calibrated
 * neutral reading (calAcc) from the accelerometer, then moves and banks the ship and clamps it to
 * a rectangle in local space. Update turns the fire button into a small shot on a short press, or
 * a charged shot after a 2 s hold, with effects on each object tagged PlayerLaserCannon. Damage
 * and healing tween a health bar, and each survived hit drives a shield shader fade through flags
 * that FixedUpdate reads and coroutines set after a delay. Start caches the scene references the
 * other methods use, so it must run before them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    [Header("General Settings")]
    public GameObject spaceShip;
    /// <summary>
    /// Current health. Start copies its inspector value into fullHealth, so the starting value is
    /// also the healing cap and the bar's full mark.
    /// </summary>
    public float health;
    float objectDespawnTime = 0.2f;

    private bool shootAble = true;
    float speed = 25.0f;
    float rotSpeed = 3f;
    /// <summary>
    /// Bank scale in degrees. The target z angle is -rotAngleHorizontal * dir.x * 2, so a sideways
    /// tilt of dir.x = 0.5 aims for -50 degrees.
    /// </summary>
    float rotAngleHorizontal = 50f; 
    float rotMinDistance = 0.1f;

    Quaternion spaceRotation = Quaternion.identity;

    float gameAreaWidth = 6f;
    float gameAreaHeight = 3.5f;

    float fullHealth;
    GameObject MainCamera;
    GameController GameController;
    UISprite healthBar;
    TweenFill healthTransition;
    float worldSpeed;
    public AudioClip getHitSound;

    [Header("Destruction")]
    public GameObject destroyExplosion;
    public AudioClip destroySound;

    [Header("Laser Type")]
    public PlayerShootType playerShootType;
    GameObject[] laserCannon;
    GameObject[] laserCharging;
    /// <summary>
    /// charging covers a hold of 0.5 s up to 2 s, and then charged takes over. Releasing the button
    /// clears both.
    /// </summary>
    bool charging = false;
    bool charged = false;    
    /// <summary>
    /// Time the current press began. It follows the clock whenever the button is up, so Time.time -
    /// pressTime is the hold duration.
    /// </summary>
    float pressTime;

    int invertInt;
    Vector3 mousePosition;
    AudioSource sound;

    float shieldDespawnTime = 0.5f;
    /// <summary>
    /// Fade rates per second. Shield power climbs from 0 to 1 in about 0.33 s and falls back in 2
    /// s. The calibration rim rises to 2.85 at 0.5 per second, about 5.7 s.
    /// </summary>
    float shieldTransitionInSpeed = 3f;
    float shieldTransitionOutSpeed = 0.5f;

    /// <summary>
    /// FixedUpdate reads these flags. While setShieldActive is set, the fade-in runs and the
    /// fade-out waits, even if setShieldInactive is already set.
    /// </summary>
    bool setShieldActive = false;
    bool setShieldInactive = false;

    UIButton calibrateButton; 
    bool setCalibrationActive = false;
    bool setCalibrationInactive = false;

    // Particle System
    ParticleSystem stone;
    ParticleSystem cloud;

    // Accelerometer Calibration
    Vector3 calAcc;

    /// <summary>
    /// laserCharging gets one slot per cannon found here, parallel to laserCannon, so slot i holds
    /// the effect parented to cannon i.
    /// </summary>
    void Start()
    {
        laserCannon = GameObject.FindGameObjectsWithTag("PlayerLaserCannon");
        laserCharging = new GameObject[laserCannon.Length];

        fullHealth = health;
        healthBar = GameObject.Find("BarFill").GetComponent<UISprite>();
        healthTransition = GameObject.Find("BarFill").GetComponent<TweenFill>();

        sound = GetComponentInParent<AudioSource>();

        MainCamera = GameObject.Find("Main Camera");

        stone = GameObject.Find("Stone Particle System").GetComponent<ParticleSystem>();
        cloud = GameObject.Find("Cloud Particle System").GetComponent<ParticleSystem>();

        GameController = FindObjectOfType<GameController>();
        worldSpeed = GameController.worldSpeed;
        invertInt = PlayerPrefs.GetInt("invertY", 1);

        calibrateButton = GameObject.Find("Control - Simple Button").GetComponent<UIButton>();
    }

    /// <summary>
    /// Heals only when below full and caps at fullHealth, tweening the bar from the old fraction to
    /// the new one. Example: health 3 of 5 plus 4 tweens 0.6 to 1.0 and sets health to 5.
    /// </summary>
    public void AddHealth(int healthInc)
    {
        if (health < fullHealth)
        {
            healthTransition.from = health / fullHealth;
            healthTransition.ResetToBeginning();
            healthTransition.to = Mathf.Min(health + healthInc, fullHealth) / fullHealth;
            healthTransition.PlayForward();
            health = Mathf.Min(health + healthInc, fullHealth);
        }
    }

    /// <summary>
    /// Health has no lower bound here. At zero or below, it hands the ship to
    /// GameController.GameOver and destroys only this component, so Update, FixedUpdate and the
    /// trigger stop. Otherwise it restarts the shield fade-in and schedules its fade-out.
    /// </summary>
    public void RemoveHealth(int healthDec)
    {
        sound.PlayOneShot(getHitSound);
        healthTransition.from = health / fullHealth;
        healthTransition.ResetToBeginning();
        health = health - healthDec;
        healthTransition.to = health / fullHealth;
        healthTransition.PlayForward();
        if(health <= 0)
        {
            GameController.GameOver(gameObject, destroyExplosion, destroySound);
            Destroy(this);
        } else {
            setShieldInactive = false;
            setShieldActive = true;
            StartCoroutine("ShieldDespawn");
        }
    }

    public void invertY()
    {        
        invertInt = PlayerPrefs.GetInt("invertY", 1);
    }

    /// <summary>
    /// Stores 1 or -1 under "invertY". Start and invertY() read this value back, and take 1, the
    /// tutorial's setting, while none is stored.
    /// </summary>
    public void setInvertY(bool invert)
    {        
        if (invert)
        {
            invertInt = 1;   
        } else {            
            invertInt = -1;
        }

        PlayerPrefs.SetInt("invertY", invertInt);
    }

    void Update()
    {        
        if (GameController.gameIsRunning)
        {
        // Releasing during a charge removes the effects. This runs before the release check below
        // in the same frame, while pressTime still holds the press time, so a release after 2 s
        // still fires the charged shot.
        if (charged || charging)
        {
            if (!Input.GetButton("Fire1"))
            {
                charged = false;
                charging = false;
                for (int i = 0; i < laserCannon.Length; i++)
                {
                    Destroy(laserCharging[i]);
                }
            }
        }

            // Presses in the bottom-left region, a quarter of the screen wide and high (x < 480
            // and y < 270 on 1920x1080), neither start a charge nor fire.
            if (!(Input.mousePosition.x < Screen.width / 4 && Input.mousePosition.y < Screen.height / 4))
            {
                    if (Input.GetButtonDown("Fire1"))
                    {
                        charging = false;
                        charged = false;
                        pressTime = Time.time;
                    }

                    if (Input.GetButton("Fire1") && shootAble)
                    {
                        // After 0.5 s of holding, one charging effect is spawned per cannon. The
                        // flags keep this from repeating each frame.
                        if (!charging && !charged && Time.time - pressTime > 0.5f)
                        {
                            for (int i = 0; i < laserCannon.Length; i++)
                            {
                                laserCharging[i] = Instantiate(playerShootType.laser.laserChargingEffect, laserCannon[i].transform.position, laserCannon[i].transform.rotation);
                                laserCharging[i].transform.parent = laserCannon[i].transform;                                
                            }
                            charging = true;
                        }
                    }
                }

                // This sits outside the screen-region check, so a started charge still becomes the
                // charged effect at 2 s wherever the pointer is.
                if (charging && !charged && Time.time - pressTime >= 2.0f)
                {
                    for (int i = 0; i < laserCannon.Length; i++)
                    {
                        Destroy(laserCharging[i]);
                        laserCharging[i] = Instantiate(playerShootType.laser.laserChargedEffect, laserCannon[i].transform.position, laserCannon[i].transform.rotation);
                        laserCharging[i].transform.parent = laserCannon[i].transform;
                    }
                    charging = false;                    
                    charged = true;
                }

            if (!(Input.mousePosition.x < Screen.width / 4 && Input.mousePosition.y < Screen.height / 4))
            {

                    // On release, a hold of 2 s or more fires the charged laser and anything
                    // shorter fires the small one. For example, a 1.2 s release fires small.
                    // Either shot starts the WaitForShoot cooldown.
                    if (Input.GetButtonUp("Fire1"))
                    {
                        if (Time.time - pressTime >= 2.0f)
                        {
                            if (shootAble)
                            {
                                playerShootType.laser.ShootChargedLaser(laserCannon, playerShootType.laserSpeed);
                                sound.PlayOneShot(playerShootType.laserSoundBig);

                                shootAble = false;
                                StartCoroutine("WaitForShoot");
                            }
                        } else if (shootAble) {
                            playerShootType.laser.ShootSmallLaser(laserCannon, playerShootType.laserSpeed);
                            sound.PlayOneShot(playerShootType.laserSoundSmall);

                            shootAble = false;
                            StartCoroutine("WaitForShoot");
                        }
                    }                    
                }            
            }  
            // Runs after the release handling, so the release frame still sees the original press
            // time. From then on pressTime tracks the clock.
            if (!Input.GetButton("Fire1") || !GameController.gameIsRunning )
                pressTime = Time.time;                 
        
    }

    /// <summary>
    /// Takes the current reading as the neutral tilt that FixedUpdate subtracts, and flashes the
    /// rim effect: it is lowered now and raised again after CalibrationDespawn.
    /// </summary>
    public void CalibrateAccelerator()
    {
        //Resetting the Accelerator
        calAcc = Input.acceleration;

        // Shield Effect
        setCalibrationInactive = false;
        setCalibrationActive = true;
        StartCoroutine(CalibrationDespawn());
    }

    public void enableShoot(bool enable)
    {        
        if (enable)
        {
            shootAble = true;       
        } else {
            shootAble = false;
        }    
    }

    void FixedUpdate()
    {
        // Lock Accelerator       
        if (calibrateButton != null && calibrateButton.state == UIButtonColor.State.Pressed && GameController.gameIsRunning)
        {
            // While the calibrate button is held during play, each step re-records the neutral
            // tilt, shortened to length 1 if longer. It also glides the ship toward the world
            // origin at a third of normal speed, and steering below is skipped.
            calAcc = Input.acceleration;
            if (calAcc.sqrMagnitude > 1)
                calAcc.Normalize();
            transform.position = Vector3.MoveTowards(transform.position, Vector3.zero, speed * Time.deltaTime / 3);            
        }

        if (!GameController.gameIsRunning)
        {
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.identity, Time.deltaTime*rotSpeed);
        }

        // Shield Effect Weak to Strong
        if (setShieldActive)
        {
            float shader = spaceShip.GetComponent<Renderer>().materials[0].GetFloat("_ShieldPower");
            shader = shader + shieldTransitionInSpeed * Time.deltaTime;
            spaceShip.GetComponent<Renderer>().materials[0].SetFloat("_ShieldPower", shader);
            if (shader >= 1.0f)
            {
                spaceShip.GetComponent<Renderer>().materials[0].SetFloat("_ShieldPower", 1.0f);
                setShieldActive = false;
            }
        }

        // The fade-out starts only after ShieldDespawn sets its flag and the fade-in has finished,
        // and it stops at 0.
        if (setShieldInactive && !setShieldActive)
        {
            float shader = spaceShip.GetComponent<Renderer>().materials[0].GetFloat("_ShieldPower");
            shader = shader - shieldTransitionOutSpeed * Time.deltaTime;
            spaceShip.GetComponent<Renderer>().materials[0].SetFloat("_ShieldPower", shader);
            if (shader <= 0f)
            {
                spaceShip.GetComponent<Renderer>().materials[0].SetFloat("_ShieldPower", 0f);
                setShieldInactive = false;
            }
        }
        
        // Steering input is the reading minus calAcc. Each axis inside ±0.05 counts as zero, so
        // small tremors do not move the ship.
        Vector3 dir = Vector3.zero;

        if (GameController.gameIsRunning && calibrateButton.state != UIButtonColor.State.Pressed)
        {
            //Get X and Y Value from Accelerator
            dir.x = (Input.acceleration.x - calAcc.x);
            // Deadzone X
            if (dir.x < 0.05f && dir.x > -0.05f)
            {
                dir.x = 0f;
            }
            // Invert X when Device is Rotated in Landscape Position
            if (calAcc.z < -0.5f)
            {
                // calAcc.z picks the vertical axis from how the device faced at calibration. Below
                // -0.5 the y change is negated; above 0.5 the y change is used and x is mirrored;
                // otherwise the z change is used. Example: calAcc.z = -0.9, a y change of 0.2 and
                // invertInt 1 give dir.y = -0.2.
                dir.y = (Input.acceleration.y - calAcc.y) * invertInt * -1;
            }
            else if (calAcc.z > 0.5f)
            {
                dir.y = (Input.acceleration.y - calAcc.y) * invertInt;
                dir.x = dir.x * -1;
            }
            else
            {
                dir.y = (Input.acceleration.z - calAcc.z) * invertInt;
            }
            
            // Deadzone Y
            if (dir.y < 0.05f && dir.y > -0.05f)
            {
                dir.y = 0f;
            }                     

            // clamp acceleration vector to unit sphere
            dir.z = 0f;
            // Capping the length at 1 keeps a diagonal tilt from moving faster, so the ship moves
            // at most 25 units per second.
            if (dir.sqrMagnitude > 1)
                dir.Normalize();

            // Move object
            transform.Translate(dir * Time.deltaTime * speed);

            // Rotate Spaceship
            spaceRotation.eulerAngles = new Vector3(0f, 0f, -rotAngleHorizontal * dir.x * 2f);
            transform.localRotation = Quaternion.Slerp(transform.localRotation, spaceRotation, Time.deltaTime * rotSpeed);       

            // Lock Player Area
            if (transform.localPosition.x > gameAreaWidth)
            {
                transform.localPosition = new Vector3(gameAreaWidth, transform.localPosition.y, transform.localPosition.z);
            }
            if (transform.localPosition.x < -gameAreaWidth)
            {
                transform.localPosition = new Vector3(-gameAreaWidth, transform.localPosition.y, transform.localPosition.z);
            }
            if (transform.localPosition.y > gameAreaHeight)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, gameAreaHeight, transform.localPosition.z);
            }
            if (transform.localPosition.y < -gameAreaHeight)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, -gameAreaHeight, transform.localPosition.z);
            }

            // Shield Effect
            if (setCalibrationActive)
            {
                float shader = spaceShip.GetComponent<Renderer>().materials[0].GetFloat("_RimPower");
                shader = shader - shieldTransitionInSpeed * Time.deltaTime;
                spaceShip.GetComponent<Renderer>().materials[0].SetFloat("_RimPower", shader);
                if (shader <= 0f)
                {
                    spaceShip.GetComponent<Renderer>().materials[0].SetFloat("_RimPower", 0.0f);
                    setCalibrationActive = false;
                }
            }

            if (setCalibrationInactive && !setCalibrationActive)
            {
                float shader = spaceShip.GetComponent<Renderer>().materials[0].GetFloat("_RimPower");
                shader = shader + shieldTransitionOutSpeed * Time.deltaTime;
                spaceShip.GetComponent<Renderer>().materials[0].SetFloat("_RimPower", shader);
                if (shader >= 2.85f)
                {
                    spaceShip.GetComponent<Renderer>().materials[0].SetFloat("_RimPower", 2.85f);
                    setCalibrationInactive = false;
                }
            }
            
        }
        // The same fade-out while steering is off (play stopped or the calibrate button held), so
        // the rim returns at one rate in every state.
        else if (setCalibrationInactive && !setCalibrationActive)
        {
            float shader = spaceShip.GetComponent<Renderer>().materials[0].GetFloat("_RimPower");
            shader = shader + shieldTransitionOutSpeed * Time.deltaTime;
            spaceShip.GetComponent<Renderer>().materials[0].SetFloat("_RimPower", shader);
            if (shader >= 2.85f)
            {
                spaceShip.GetComponent<Renderer>().materials[0].SetFloat("_RimPower", 2.85f);
                setCalibrationInactive = false;
            }
        }

        // World Speed at Particle System
        worldSpeed = GameController.worldSpeed;
        // Particle playback runs at a tenth of the world speed. For example, a world speed of 20
        // plays them at double speed.
        stone.playbackSpeed = worldSpeed / 10;
        cloud.playbackSpeed = worldSpeed / 10;
    }

    IEnumerator WaitForShoot()
    {
        yield return new WaitForSeconds(playerShootType.shootFrequence);
        shootAble = true;
    }

    /// <summary>
    /// Delays the shield fade-out by shieldDespawnTime, 0.5 s. Each hit starts its own timer.
    /// </summary>
    IEnumerator ShieldDespawn()
    {
        yield return new WaitForSeconds(shieldDespawnTime);
        setShieldInactive = true;
    }

    IEnumerator CalibrationDespawn()
    {
        yield return new WaitForSeconds(shieldDespawnTime);
        setCalibrationInactive = true;       
    }

    /// <summary>
    /// Hits from enemy lasers, enemies or obstacles count only during play. Each such object needs
    /// an Enemy component, since collisionShakeIntensity is read for all three tags and adds to the
    /// shake's first two arguments. Lasers deal their thisDamage; enemies and obstacles deal 1.
    /// </summary>
    void OnTriggerEnter(Collider c)
    {      
        if ((c.gameObject.CompareTag("EnemyLaser") || c.gameObject.CompareTag("Enemy") || c.gameObject.CompareTag("Obstacle")) && GameController.gameIsRunning)
        {
            float collisionShakeIntensity = c.gameObject.GetComponent<Enemy>().collisionShakeIntensity;
            // Shake Camera
            EZCameraShake.CameraShaker.Instance.ShakeOnce(6f + collisionShakeIntensity, 10f + collisionShakeIntensity, 0.2f, 1f);

            // Get Damage if hit by Laser
            if (c.gameObject.CompareTag("EnemyLaser"))
            {
                RemoveHealth(c.gameObject.GetComponent<LaserMovement>().thisDamage);
            }

            // Get Damage if hit by Enemy
            if (c.gameObject.CompareTag("Enemy") || (c.gameObject.CompareTag("Obstacle")))
            {
                RemoveHealth(1);
            }
        }
    }
}
