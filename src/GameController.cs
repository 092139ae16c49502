/*
 * Runs one level from start to end. Start finds scene objects by name, applies the saved
 * difficulty and plays the intro, after which StartControl enables play and starts the spawner
 * that matches levelType. FixedUpdate raises worldSpeed up to maxWorldSpeed and promotes the
 * difficulty tier at the medium and hard borders, which swaps in that tier's speed gain and point
 * interval. The level ends either through GameOver, which hands off to the GameOver component, or
 * when the object registered by MarkLevelComplete is destroyed; both paths end on the highscore
 * screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class GameController : MonoBehaviour {

	[Header("General Settings")]
	public float startWorldSpeed = 1f;
	public float maxWorldSpeed = 100f;
	public float speedIncreasePerSecond = 0.5f;
	/// <summary>
	/// Zero turns off the passive point timer; PointsEveryXSeconds then only polls once a second.
	/// </summary>
	public float onePointEveryXSeconds = 0f;
	private float introDuration = 8f;

	[HideInInspector]
	public float worldSpeed;
	private float startTime;

	[HideInInspector]
	public bool gameIsRunning;
	private int score=0;
	public GameObject uiPointsObject;
	[HideInInspector]
	public bool isGameOver = false;

	[HideInInspector]
	public float levelDurationInSec;


    //Difficulty

    private int difficulty = 1;
    /// <summary>
    /// The tier the player picked. It is kept for analytics and for the highscore status text even
    /// after difficulty rises during play.
    /// </summary>
    private int startDifficulty = 1;

    [Header("Medium Difficulty")]
    public float mediumBorder = 100f;
    public float mediumOnePointEveryXSeconds = 0f;
    public float mediumSpeedIncreasePerSecond = 0.5f;
    [Header("Hard Difficulty")]
    public float hardBorder = 100f;
    public float hardOnePointEveryXSeconds = 0f;
    public float hardSpeedIncreasePerSecond = 0.5f;


	//Audio

	[Header("Audio")]
	public AudioClip levelCompletedSound;
	private GameObject lastObjectRunning;
	private AudioSource sound;

	//LevelType
    public enum enumLevelType { Level, Endless, Tutorial };
	[Header("LevelType")]
	public enumLevelType levelType = enumLevelType.Level;

	//InternalScripts
	private SpawningMasterEndless spawningMasterEndless;
    private SpawningMasterLevel spawningMasterLevel;
    private TutorialScript tutorialScript;

	private PlayerPrefController playerPrefController;
	/// <summary>
	/// Set by MarkLevelComplete; while it is true, FixedUpdate checks whether lastObjectRunning has
	/// been destroyed.
	/// </summary>
	private bool isLastObjectRunning = false;

	//InternalGameObjects
	private GameObject player;
	private GameObject cameraFocus;
	private GameObject levelMusic;
	private GameOver gameOverScript;
	private UILabel scoreLabel;
	private UILabel levelStatus;
	private UILabel scoreScreenLabel;
	private UILabel highscoreScreenLabel;
	private UILabel levelNameLabel;
	private TweenAlpha gui;
	private TweenAlpha guiReposition;
	private TweenAlpha guiOptions;
	private TweenAlpha hsContainer;
	private TweenAlpha hsFields;
	private TweenAlpha blackScreen;
	private GameObject hudTexts;
	private OptionControl optionControl;

	void Start ()
	{
	    Debug.Log("Scene started");
	    startTime = Time.time;

		worldSpeed = startWorldSpeed;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

	    // Only the spawner for the current level type is looked up. StartControl dispatches on the
	    // same levelType, so the other two fields are never used.
	    if (levelType == enumLevelType.Level)
	    {
	        spawningMasterLevel = FindObjectOfType<SpawningMasterLevel>();
	    }else if (levelType == enumLevelType.Endless)
	    {
	        spawningMasterEndless = FindObjectOfType<SpawningMasterEndless>();
	    }
	    else if (levelType == enumLevelType.Tutorial)
	    {
	        tutorialScript = FindObjectOfType<TutorialScript>();
	    }
	    playerPrefController = FindObjectOfType<PlayerPrefController>();

	    // Each named object must exist and be active at scene start, because calling GetComponent
	    // on a null Find result throws.
	    player = GameObject.Find("Player");
	    levelMusic = GameObject.Find("Level Music");
	    blackScreen = GameObject.Find("BlackScreen").GetComponent<TweenAlpha>();
	    cameraFocus = GameObject.Find("CameraFocus");
	    gui = GameObject.Find("ShieldBarContainer").GetComponent<TweenAlpha>();
	    guiReposition = GameObject.Find("RepositionContainer").GetComponent<TweenAlpha>();
	    guiOptions = GameObject.Find("OptionsButton").GetComponent<TweenAlpha>();
	    hsContainer = GameObject.Find("HighScoreContainer").GetComponent<TweenAlpha>();
	    hsFields = GameObject.Find("HSLevelNameSprite").GetComponent<TweenAlpha>();
	    gameOverScript = FindObjectOfType<GameOver>();
	    scoreLabel = GameObject.Find("Score").GetComponent<UILabel>();
		levelStatus = GameObject.Find("StatusLabel").GetComponent<UILabel>();
	    scoreScreenLabel = GameObject.Find("ScoreValue").GetComponent<UILabel>();
	    levelNameLabel = GameObject.Find("HSLevelNameLabel").GetComponent<UILabel>();
	    highscoreScreenLabel = GameObject.Find("HighscoreValue").GetComponent<UILabel>();
	    sound = GetComponent<AudioSource>();
	    hudTexts = GameObject.Find("HUDTexts");
	    optionControl = GameObject.Find("OptionsContainer").GetComponent<OptionControl>();

	    setLevelName();
	    // A saved 2 or 3 starts the speed at that tier's border. Any other value, including a
	    // missing key, which reads as 0, keeps tier 1 and startWorldSpeed.
	    switch (PlayerPrefs.GetInt("difficulty"))
	    {
	        case (2):
	            worldSpeed = mediumBorder;
                SetDifficulty(2);
	            startDifficulty = 2;
	            break;
            case (3):
	            worldSpeed = hardBorder;
                SetDifficulty(3);
	            startDifficulty = 3;
	            break;
	    }

        // LevelIntro has to come after the lookups, because it uses cameraFocus, blackScreen and
        // the gui tweens.
        LevelIntro();
	    playerPrefController.Initialize();

        //Analytics
	    Dictionary<string,object> customValues = new Dictionary<string, object>();
        customValues.Add("Level", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name );
        customValues.Add("Difficulty", startDifficulty);
        UnityEngine.Analytics.Analytics.CustomEvent("Level Start", customValues);

	    // Firebase logging is skipped on devices whose model string matches this check; the Unity
	    // Analytics event above is always sent.
	    if (!SystemInfo.deviceModel.Contains("Amazon"))
	    {
	        Firebase.Analytics.Parameter[] FirebaseParameter =
	        {
	            new Firebase.Analytics.Parameter("Level", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name),
	            new Firebase.Analytics.Parameter("Difficulty", startDifficulty),
	        };

	        Firebase.Analytics.FirebaseAnalytics.LogEvent("Level Start", FirebaseParameter);
	    }
    }
    
    
    /// <summary>
    /// Enables or disables clicks on the reposition and options buttons through the BoxCollider on
    /// each container's first child; the tweens only fade them.
    /// </summary>
    public void ActivateGUI(bool activate)
    {
		if (activate) {
			guiReposition.transform.GetChild (0).GetComponent<BoxCollider> ().enabled = true;
			guiOptions.transform.GetChild (0).GetComponent<BoxCollider> ().enabled = true;
		} else {
			guiReposition.transform.GetChild (0).GetComponent<BoxCollider> ().enabled = false;
			guiOptions.transform.GetChild (0).GetComponent<BoxCollider> ().enabled = false;
		}
    }

    void FixedUpdate ()
	{
	    if (!isGameOver)
	    {
	        // Inside FixedUpdate, Time.deltaTime is the fixed step, so the gain is per second. For
	        // example, 0.5 per second over a 0.02 s step adds 0.01.
	        worldSpeed += speedIncreasePerSecond*Time.deltaTime;
	        if (worldSpeed > maxWorldSpeed)
	        {
	            worldSpeed = maxWorldSpeed;
	        }
	    }

	    // A destroyed Unity object compares equal to null, which is how the last object's removal
	    // is detected. The flag is cleared first so that the fade starts only once.
	    if (isLastObjectRunning)
	    {
	        if (lastObjectRunning == null)
	        {
	            isLastObjectRunning = false;
                if (!isGameOver)
	            {
	                // Skipped after game over, so the level-complete sequence does not run on top
	                // of the death sequence.
	                StartCoroutine(LevelCompleteFade(6f));
	            }   
	        }
	    }
        
	    // Hard is checked first, so a speed past both borders goes straight to tier 3. The
	    // less-than checks keep SetDifficulty from running on every step.
	    if (worldSpeed >= hardBorder)
	    {
	        if (difficulty < 3)
	        {
                SetDifficulty(3);
	        }
	    }
	    else if (worldSpeed >= mediumBorder)
	    {
            if (difficulty < 2)
	        {
                SetDifficulty(2);
	        }
		}
	}

    /// <summary>
    /// Tier 1 has no case, so a call with 1 changes only the field and leaves the current rates in
    /// place.
    /// </summary>
    void SetDifficulty(int d)
    {
        difficulty = d;
        switch (d)
        {
            case (2):
                speedIncreasePerSecond = mediumSpeedIncreasePerSecond;
                onePointEveryXSeconds = mediumOnePointEveryXSeconds;
                break;
            case (3):
                speedIncreasePerSecond = hardSpeedIncreasePerSecond;
                onePointEveryXSeconds = hardOnePointEveryXSeconds;
                break;
        }
    }

	public int GetDifficulty()
	{
	    return difficulty;
	}


	// Triggered Actions

    public void GameOver(GameObject player, GameObject playerExplosion, AudioClip destroySound)
	{
		isGameOver = true;
		player.GetComponent<Player>().spaceShip.GetComponent<MeshCollider> ().enabled = false;
		FadeMusic (false);
		gameOverScript.StartGameOver(player, playerExplosion, destroySound, cameraFocus, this);
		// The 6 s delay holds the GUI fade-out until the explosion and camera turn have played.
		gui.delay = 6f;
		guiReposition.delay = 6f;
		guiOptions.delay = 6f;
		gui.PlayReverse ();
		guiReposition.PlayReverse ();
		guiOptions.PlayReverse ();
		ActivateGUI (false);
	    //Analytics
	    Dictionary<string, object> customValues = new Dictionary<string, object>();
	    customValues.Add("Level", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        customValues.Add("Difficulty", startDifficulty);
        customValues.Add("Time in Level (in Seconds)", Time.time-startTime);
        customValues.Add("Score", score);
        UnityEngine.Analytics.Analytics.CustomEvent("GameOver", customValues);

	    if (!SystemInfo.deviceModel.Contains("Amazon"))
	    {
	        Firebase.Analytics.Parameter[] FirebaseParameter =
	        {
	            new Firebase.Analytics.Parameter("Level", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name),
	            new Firebase.Analytics.Parameter("Difficulty", startDifficulty),
	            new Firebase.Analytics.Parameter("Time in Level (in Seconds)", Time.time-startTime),
	            new Firebase.Analytics.Parameter("Score", score),
	        };
	        Firebase.Analytics.FirebaseAnalytics.LogEvent("GameOver", FirebaseParameter);
		}
	}

	/// <summary>
	/// Hands control over after 6.7 s. The GUI parts fade in at 5.5, 6 and 6.5 s, except in the
	/// tutorial, which skips the fade-in.
	/// </summary>
	public void LevelIntro()
    {
		cameraFocus.GetComponent<Animator> ().Play ("LevelIntroAnimation");
		blackScreen.PlayForward ();
		StartCoroutine (StartControl (6.7f));
		if (levelType != enumLevelType.Tutorial) {
            gui.delay = 5.5f;
            guiReposition.delay = 6f;
            guiOptions.delay = 6.5f;
			gui.PlayForward ();
			guiReposition.PlayForward ();
			guiOptions.PlayForward ();
		}
    }

    /// <summary>
    /// The registered object ends the level once it is destroyed; a later call replaces the earlier
    /// object.
    /// </summary>
    public void MarkLevelComplete(GameObject lastObject)
    {
        lastObjectRunning = lastObject;
        isLastObjectRunning = true;
    }


	public void AddPoints (int points)
	{
		score = score + points;
		scoreLabel.text = score.ToString ();
	}

	public void SetPoints(int points)
	{
	    score = points;
	    scoreLabel.text = score.ToString();
	}

	/// <summary>
	/// Also spawns a floating label at the enemy's on-screen spot. The world position is converted
	/// to a main-camera viewport point, then to UI-camera pixels, then offset from the screen
	/// centre for use as the local position under hudTexts. For example, viewport (0.75, 0.5) on a
	/// 1920x1080 screen gives (1440, 540), which becomes local (480, 0).
	/// </summary>
	public void AddPoints(int points, GameObject enemy)
	{
		score = score + points;
		scoreLabel.text = score.ToString ();
	    Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
	    Camera uiCamera = GameObject.Find("Camera").GetComponent<Camera>();
		GameObject uiPoints = NGUITools.AddChild(hudTexts, uiPointsObject);

		Vector3 pos = mainCamera.WorldToViewportPoint(enemy.transform.position);
		pos = uiCamera.ViewportToScreenPoint (pos);
		Vector3 middlePos = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
		Vector3 relativePos = pos - middlePos;


		uiPoints.transform.localPosition = relativePos;
		uiPoints.GetComponentInChildren<HUDText> ().SetValue (points);
	}

	/// <summary>
	/// Passes the score to PlayerPrefController and then reads the highscore back from it. The
	/// status text shows the tier chosen at start, not the tier reached.
	/// </summary>
	public void GoToHighscoreScreen(bool isGameOver)
    {
        blackScreen.PlayReverse();
	    optionControl.onPauseShowOptions = false;
	    playerPrefController.setScore(score);
        scoreScreenLabel.text = score.ToString();
	    highscoreScreenLabel.text = playerPrefController.getHighscore().ToString();

	    switch (startDifficulty)
	    {
	        case (1):
	            levelStatus.text = ScriptLocalization.Get("Menu/Easy");
	            break;
            case (2):
	            levelStatus.text = ScriptLocalization.Get("Menu/Medium");
	            break;
            case (3):
	            levelStatus.text = ScriptLocalization.Get("Menu/Hard");
	            break;
	    }
	    hsContainer.PlayForward();
		hsFields.PlayForward ();
    }
	    

	public void FadeMusic(bool getLouder)
    {
		Animator levelMusicAnimator = levelMusic.GetComponent<Animator>();
		if (getLouder)
        {
			levelMusicAnimator.speed = 1f;
			levelMusicAnimator.Play("LevelMusicFadeIn");
		}
        else
        {
			levelMusicAnimator.speed = 0.5f;
			levelMusicAnimator.Play("LevelMusicFadeOut");
		}
	}

	public void HighscoreScreenFadeOut()
    {
        hsContainer.delay = 0f;
        hsContainer.duration = 2f;
        hsContainer.PlayReverse();
	}

	/// <summary>
	/// Only the two listed scenes set a name; in any other scene the label keeps its existing text.
	/// </summary>
	private void setLevelName()
	{
		switch (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
		{
        case "Level 1":
	            levelNameLabel.text = ScriptLocalization.Get("Levels/Level 1 Name");
			break;
		case "Level 2":
		        levelNameLabel.text = ScriptLocalization.Get("Levels/Level 2 Name");
			break;

		}
	}

	/// <summary>
	/// After the intro delay, marks the game as running, starts the spawner for levelType and
	/// enables the buttons. It then starts the point loop with the interval of the tier current at
	/// that moment.
	/// </summary>
	IEnumerator StartControl(float time)
	{
		yield return new WaitForSeconds (time);
		player.GetComponent<Player>().CalibrateAccelerator();
		gameIsRunning = true;
		switch (levelType)
        {
		case enumLevelType.Level:
				spawningMasterLevel.SpawnStart ();
			break;
		case enumLevelType.Endless:
            spawningMasterEndless.SpawnStart();
			break;
            case enumLevelType.Tutorial:
                tutorialScript.SpawnStart();
                break;
		}


		ActivateGUI (true);
        StartCoroutine(PointsEveryXSeconds(onePointEveryXSeconds));
    }

    public void PauseControl()
    {
        gameIsRunning = false;
	}

	public void ResumeControl()
    {
        gameIsRunning = true;
	}

	/// <summary>
	/// The delay lets the last object's exit play out. The completion sound follows 3.4 s after the
	/// camera turn starts.
	/// </summary>
	IEnumerator LevelCompleteFade(float time)
	{
		yield return new WaitForSeconds(time);
		gameIsRunning = false;
		GoToHighscoreScreen (false);
		FadeMusic (false);
		gui.PlayReverse ();
		guiReposition.PlayReverse ();
		guiOptions.PlayReverse ();
		cameraFocus.GetComponent<Animator> ().Play ("LevelCompletedCameraTurn");
		StartCoroutine (LevelCompleteMusic (3.4f));
		ActivateGUI (false);
	}

	IEnumerator LevelCompleteMusic(float time)
	{
		yield return new WaitForSeconds(time);
		sound.PlayOneShot (levelCompletedSound);
	}

    /// <summary>
    /// Each run waits one interval, or 1 s while the timer is off or after game over, and then
    /// starts a fresh copy of itself. That copy reads onePointEveryXSeconds again, so a tier change
    /// takes effect on the next cycle.
    /// </summary>
    IEnumerator PointsEveryXSeconds(float interval)
    {
        //if point every x sec is not disabled and this is runnging, wait, then add point
        if (interval != 0 && !isGameOver)
        {
            yield return new WaitForSeconds(interval);
            if (!isGameOver)
                AddPoints(1);
        }
        else
        {
            //check every 1sec for point add
            yield return new WaitForSeconds(1f);
        }


        //call again
        StartCoroutine(PointsEveryXSeconds(onePointEveryXSeconds));
    }

	public bool hasInternetConnection()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return false;
		} else {
			return true;
		}
	}

}
