/*
 * Runs a scripted tutorial as numbered steps held in tutorialStep. SpawnStart must be called
 * first: it finds scene objects by name, turns off shooting, inverts Y, shows the first pop-up and
 * requests an interstitial. Each pop-up pauses the game; nextStep fades it out and starts
 * nextTutorialStep, which runs exactly one case. Some cases show the next message, while others
 * resume play and advance later through testControl, a timed wave ending in a message, or
 * FixedUpdate spotting the big laser. Step 34 or SkipTutorial sets the "Tutorial Completed" pref,
 * logs analytics and loads LevelMap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Analytics;
using GoogleMobileAds.Api;
using GoogleMobileAds;
using Firebase.Analytics;
using I2.Loc;

public class TutorialScript : MonoBehaviour {

	/// <summary>
	/// These references stay null until SpawnStart fills them, which is why FixedUpdate checks
	/// player for null.
	/// </summary>
	private GameController GameController;
	private Player player;
	private OptionControl options;
	private UILabel popUpText;
	private UILabel popUpButtonText;
	private UIButton popUpButton;
	private TweenAlpha popUpAlpha;
	private TweenAlpha gui;
	private TweenAlpha guiReposition;
    private TweenAlpha guiOptions;
	private TweenAlpha skipContainer;
	/// <summary>
	/// Incremented at the start of nextTutorialStep before any wait, so the n-th call runs case n.
	/// Value 0 is the Welcome1 pop-up shown by SpawnStart.
	/// </summary>
	private int tutorialStep=0;
	private int actionCounter = 0;
	/// <summary>
	/// Taken in SpawnStart; analytics report Time.time minus this, e.g. start 10 s and finish 310 s
	/// gives 300.
	/// </summary>
	private float startTime;
	private AdController adController;
	/// <summary>
	/// Set true only in step 7 and never cleared in this class.
	/// </summary>
	[HideInInspector]
	public bool resetPressTime = false;
	/// <summary>
	/// Armed in step 23; FixedUpdate clears it before advancing, so finding the laser advances
	/// exactly once.
	/// </summary>
	private bool bigShootTime = false;
		
	public void SpawnStart(){
		GameController = FindObjectOfType<GameController>();
		player = FindObjectOfType<Player> ();
		options = FindObjectOfType<OptionControl> ();
		// GameObject.Find sees only active objects, so an inactive or renamed object makes the
		// following GetComponent call throw.
		popUpText = GameObject.Find("PopUpText").GetComponent<UILabel>();
		popUpButtonText = GameObject.Find("Accept Text").GetComponent<UILabel>();
		popUpButton = GameObject.Find("Accept Button").GetComponent<UIButton>();
		popUpAlpha = GameObject.Find("PopUpContainer").GetComponent<TweenAlpha>();
		gui = GameObject.Find("ShieldBarContainer").GetComponent<TweenAlpha>();
		guiReposition = GameObject.Find("RepositionContainer").GetComponent<TweenAlpha>();
        guiOptions = GameObject.Find("OptionsButton").GetComponent<TweenAlpha>();
		// Shooting stays off until step 21; Y inversion is undone in step 10 and restored in step
		// 11.
		player.enableShoot (false);
		player.setInvertY (true);
		showMessage ("Welcome1", "Continue");		
		// Options stay hidden on pause while pop-ups pause the game; the free-play waves in steps
		// 15, 18, 21, 25 and 26 turn them on and back off before their closing message.
		options.onPauseShowOptions = false;
		startTime = Time.time;
		adController = FindObjectOfType<AdController>();
		// Requested now so an ad has time to load before ShowAd in step 31 or on skip.
		adController.RequestInterstitial();
	}
	
	void FixedUpdate () 
	{
		if(player !=null){
			// Tops the player up whenever health is under 2.0, e.g. 1.5 becomes 4.5 after
			// AddHealth(3).
			if(player.health<2.0){
				player.AddHealth(3);
			}
		}
		if(bigShootTime){
			// Polled every physics step while armed; the clone name matches an instantiated copy
			// of the BigBlueLaser prefab.
			if(GameObject.Find ("BigBlueLaser(Clone)")!=null){
				bigShootTime = false;
				StartCoroutine(nextTutorialStep());
			}
		}
	}

	/// <summary>
	/// Pauses play, hides the GUI, and looks both keys up under the "Tutorial/" prefix, e.g.
	/// "Welcome2" becomes "Tutorial/Welcome2", before enabling the button and fading the pop-up in.
	/// </summary>
	void showMessage(string keywordText, string keywordButton){
		GameController.PauseControl ();
		GameController.ActivateGUI (false);
		popUpText.text = ScriptLocalization.Get ("Tutorial/" + keywordText);
		popUpButtonText.text = ScriptLocalization.Get ("Tutorial/" + keywordButton);
		popUpButton.isEnabled = true;
		popUpAlpha.PlayForward ();

	}

	public void nextStep(){
		popUpAlpha.PlayReverse ();
		// The button stays disabled until the next showMessage re-enables it.
		popUpButton.isEnabled = false;
		StartCoroutine(nextTutorialStep());
	}

	/// <summary>
	/// Values above 34 match no case, so after SkipTutorial sets 40 any later call only increments
	/// and ends.
	/// </summary>
	public IEnumerator nextTutorialStep(){
		tutorialStep++;
		switch(tutorialStep){
			case 1:			
				// The half-second wait separates the reverse fade started in nextStep from the
				// next pop-up's forward fade.
				yield return new WaitForSeconds(0.5f);
				showMessage ("Welcome2", "Continue");		
				break;
			case 2:			
				yield return new WaitForSeconds(0.5f);
				showMessage ("Welcome3", "Continue");		
				break;
			case 3:			
				yield return new WaitForSeconds(0.5f);
				showMessage ("Welcome4", "Lets Go");		
				break;
			case 4:
				GameController.ResumeControl ();
				// No pop-up ends this practice; after 12 seconds testControl calls back here and
				// reaches case 5.
				StartCoroutine(testControl(12));
				break;
			case 5:				
				yield return new WaitForSeconds(0.5f);
				showMessage ("Control Reset1", "Continue");		
				break;	
			case 6:			
				guiReposition.PlayForward ();
				yield return new WaitForSeconds(0.5f);
				showMessage ("Control Reset2", "Lets Go");
				break;
			case 7:
				yield return new WaitForSeconds(0.5f);
				GameController.ResumeControl ();
				GameController.ActivateGUI (true);
				resetPressTime = true;
				break;
			case 8:
				yield return new WaitForSeconds(1f);
				showMessage ("Control Reset3", "Continue");
				break;
			// Steps 8 to 12 teach normal Y control: step 10 lifts the inversion for a 12-second
			// trial, and step 11 restores it.
			case 9:
				yield return new WaitForSeconds(0.5f);
				showMessage ("Y-Control1", "Lets Go");				
				break;
			case 10:
				player.setInvertY(false);
				GameController.ResumeControl ();
				GameController.ActivateGUI (true);				
				StartCoroutine(testControl(12));
				break;
			case 11:
				player.setInvertY(true);
				guiOptions.PlayForward();
				yield return new WaitForSeconds(0.5f);
				showMessage ("Y-Control2", "Lets Go");	
                guiOptions.PlayForward();
                break;
			case 12:
				yield return new WaitForSeconds(0.5f);
				GameController.ResumeControl ();
				GameController.ActivateGUI (true);
				StartCoroutine(testControl(12));
				break;
			case 13:
				// Score is cleared just before the collection lesson, so only orbs gathered from
				// here on count.
				GameController.SetPoints(0);
				gui.PlayForward ();
				yield return new WaitForSeconds(0.5f);
				showMessage ("Collect Items1", "Continue");	
				break;	
			case 14:
				yield return new WaitForSeconds(0.5f);
				showMessage ("Collect Items2", "Lets Go");
				break;		
			case 15:
				yield return new WaitForSeconds(0.5f);
				GameController.ResumeControl ();
				GameController.ActivateGUI (true);
				options.onPauseShowOptions = true;		
				// Moves the orb group to z 150 and sets each of the five orbs moving; the window
				// is a fixed 25 seconds, however many orbs are collected.
				GameObject.Find ("ScoreOrbs").transform.position = new Vector3 (0f, 0f, 150f);
				GameObject.Find ("ScoreOrb1").GetComponent<ScorePoints> ().SetMoving ("MoveToCamera", false);
				GameObject.Find ("ScoreOrb2").GetComponent<ScorePoints> ().SetMoving ("MoveToCamera", false);
				GameObject.Find ("ScoreOrb3").GetComponent<ScorePoints> ().SetMoving ("MoveToCamera", false);
				GameObject.Find ("ScoreOrb4").GetComponent<ScorePoints> ().SetMoving ("MoveToCamera", false);
				GameObject.Find ("ScoreOrb5").GetComponent<ScorePoints> ().SetMoving ("MoveToCamera", false);
				yield return new WaitForSeconds(25f);
				options.onPauseShowOptions = false;
				// Timed waves end on a pop-up, so the player's press, not a timer, starts the next
				// step.
				showMessage ("Collect Life1", "Continue");
				break;		
			case 16:
				yield return new WaitForSeconds(1.5f);
				// Takes one health; FixedUpdate adds 3 back only if this drops health below 2.0.
				player.RemoveHealth(1);
				yield return new WaitForSeconds(3f);
				showMessage ("Collect Life2", "Continue");
				break;	
			case 17:
				yield return new WaitForSeconds(0.5f);
				showMessage ("Collect Life3", "Lets Go");
				break;		
			case 18:
				yield return new WaitForSeconds(0.5f);
				GameController.ResumeControl ();
				GameController.ActivateGUI (true);
				options.onPauseShowOptions = true;
				// Same pattern as step 15 with one power orb and a 9-second window.
				GameObject.Find ("PowerOrb").transform.position = new Vector3 (0f, 0f, 150f);
				GameObject.Find ("PowerOrb1").GetComponent<HealthPoints> ().SetMoving ("MoveToCamera", false);
				
				yield return new WaitForSeconds(9f);
				options.onPauseShowOptions = false;
				showMessage ("Collect Life4", "Continue");
				break;	
			case 19:
				yield return new WaitForSeconds(0.5f);
				showMessage ("Shoot1", "Continue");
				break;	
			case 20:
				yield return new WaitForSeconds(0.5f);
				showMessage ("Shoot2", "Lets Go");
				break;	
			case 21:
				yield return new WaitForSeconds(0.5f);
				GameController.ResumeControl ();
				GameController.ActivateGUI (true);
				// Shooting is enabled for the first time here.
				player.enableShoot(true);
				options.onPauseShowOptions = true;
				GameObject.Find ("Meteoroids").transform.position = new Vector3 (0f, 0f, 150f);
				GameObject.Find ("Small_Meteoroid1 (1)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("Small_Meteoroid1 (2)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("Small_Meteoroid1 (3)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("Small_Meteoroid1 (4)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("Small_Meteoroid1 (5)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("Small_Meteoroid1 (6)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("Small_Meteoroid1 (7)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("Small_Meteoroid1 (8)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("Small_Meteoroid1 (9)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);

				// Together with the numbered copies (1) to (9), ten small meteoroids fly in over a
				// 48-second window.
				GameObject.Find ("Small_Meteoroid1").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				yield return new WaitForSeconds(48f);
				options.onPauseShowOptions = false;
				showMessage ("Shoot3", "Continue");
				break;	
			case 22:
				yield return new WaitForSeconds(0.5f);
				showMessage ("Shoot4", "Lets Go");
				break;	
			case 23:
				GameController.ResumeControl ();
				GameController.ActivateGUI (true);
				player.enableShoot(true);
				// No wait or message here; FixedUpdate starts step 24 once a BigBlueLaser clone
				// exists, and step 24 then waits 3 seconds.
				bigShootTime = true;
				break;	
			case 24:
				yield return new WaitForSeconds(3f);
				showMessage ("Shoot5", "Lets Go");
				break;	
			case 25:
				yield return new WaitForSeconds(0.5f);
				GameController.ResumeControl ();
				GameController.ActivateGUI (true);
				player.enableShoot(true);
				options.onPauseShowOptions = true;
				// Three big meteoroids over an 18-second window.
				GameObject.Find ("Big Meteoroids").transform.position = new Vector3 (0f, 0f, 150f);
				GameObject.Find ("Meteoroid1").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("Meteoroid1 (1)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("Meteoroid1 (2)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				yield return new WaitForSeconds(18f);
				options.onPauseShowOptions = false;
				showMessage ("Shoot6", "Lets Go");
				break;	
			case 26:
				yield return new WaitForSeconds(0.5f);
				GameController.ResumeControl ();
				GameController.ActivateGUI (true);
				player.enableShoot(true);
				options.onPauseShowOptions = true;
				// Final mixed wave: three big and eight small meteoroids, three score orbs and one
				// power orb, lasting 32 seconds.
				GameObject.Find ("All").transform.position = new Vector3 (0f, 0f, 150f);
				GameObject.Find ("A-Meteoroid1").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("A-Meteoroid1 (1)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("A-Meteoroid1 (2)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("A-Small_Meteoroid1").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("A-Small_Meteoroid1 (1)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("A-Small_Meteoroid1 (2)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("A-Small_Meteoroid1 (3)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("A-Small_Meteoroid1 (4)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("A-Small_Meteoroid1 (5)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("A-Small_Meteoroid1 (6)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("A-Small_Meteoroid1 (7)").GetComponent<Enemy> ().EnemySetup ("MoveToCamera", false);
				GameObject.Find ("A-ScoreOrb").GetComponent<ScorePoints> ().SetMoving ("MoveToCamera", false);
				GameObject.Find ("A-ScoreOrb (1)").GetComponent<ScorePoints> ().SetMoving ("MoveToCamera", false);
				GameObject.Find ("A-ScoreOrb (2)").GetComponent<ScorePoints> ().SetMoving ("MoveToCamera", false);
				GameObject.Find ("A-PowerOrb").GetComponent<HealthPoints> ().SetMoving ("MoveToCamera", false);
				yield return new WaitForSeconds(32f);
				options.onPauseShowOptions = false;
				showMessage ("Finished1", "Thanks");
				break;	
			case 27:
				yield return new WaitForSeconds(0.5f);
				showMessage ("Finished2", "Continue");
				break;	
			case 28:
				yield return new WaitForSeconds(1.5f);
				showMessage ("Ad1", "Continue");
				break;	
			case 29:
				yield return new WaitForSeconds(0.5f);
				showMessage ("Ad2", "Continue");
				break;	
			case 30:
				yield return new WaitForSeconds(0.5f);
				showMessage ("Ad3", "Show me");
				break;
			case 31:
				yield return new WaitForSeconds(1f);
				// When ShowAd returns false the no-connection pop-up appears and its press leads
				// to step 32; when true, step 32 starts without a press.
				if (!adController.ShowAd ()) {
					showMessage ("No Internet Connection", "Continue");
				} else {
					StartCoroutine (nextTutorialStep ());
				}
				break;
			case 32:
				yield return new WaitForSeconds(1f);
				showMessage ("Ad4", "Continue");
				break;
			case 33:
				yield return new WaitForSeconds(0.5f);
				showMessage ("Finished3", "Yeah");
				break;
			case 34:
				yield return new WaitForSeconds(0.5f);
				options.onPauseShowOptions = false;
				GameController.FadeMusic (false);
				GameController.ActivateGUI (false);
				// The 4-second wait lets the black screen fade play before the flag is saved and
				// LevelMap loads.
				GameObject.Find("BlackScreen").GetComponent<TweenAlpha>().PlayReverse();
				yield return new WaitForSeconds(4f);
				// The skip path writes the same key and value.
				PlayerPrefs.SetInt("Tutorial Completed",1);
				Analytics.CustomEvent ("Tutorial Complete", new Dictionary<string, object>
			    {
			        { "Time in Level (in Seconds)", (Time.time - startTime) },
			    });
				// Firebase logging is skipped when the device model name contains "Amazon".
				if(!SystemInfo.deviceModel.Contains("Amazon")) FirebaseAnalytics.LogEvent("tutorial_complete");
				UnityEngine.SceneManagement.SceneManager.LoadScene("LevelMap");
				break;	
		}
	}

	/// <summary>
	/// Setting 40 makes any pending testControl or later nextTutorialStep call match no case.
	/// </summary>
	public void SkipTutorial(){
		tutorialStep = 40;
		// WaitForSeconds runs on scaled time, so the skip timer would stall if timeScale were left
		// at 0.
		Time.timeScale = 1f;
		StartCoroutine("SkipTutorialTimer");
	}
	
	IEnumerator SkipTutorialTimer(){
		yield return new WaitForSeconds(0.5f);
		options.onPauseShowOptions = false;
		GameController.FadeMusic (false);
		GameController.ActivateGUI (false);
		GameObject.Find("BlackScreen").GetComponent<TweenAlpha>().PlayReverse();
		yield return new WaitForSeconds(4f);
		PlayerPrefs.SetInt("Tutorial Completed",1);
		Analytics.CustomEvent ("Tutorial Skipped", new Dictionary<string, object>
	    {
	        { "Time in Level (in Seconds)", (Time.time - startTime) },
	    });
		// Firebase receives the same elapsed time.
		if(!SystemInfo.deviceModel.Contains("Amazon")) FirebaseAnalytics.LogEvent("tutorial_skipped","Time in Level (in Seconds)", Time.time - startTime);
		// The skip path also shows the interstitial requested in SpawnStart, ignoring whether it
		// was shown, before loading LevelMap.
		adController.ShowAd();
		UnityEngine.SceneManagement.SceneManager.LoadScene("LevelMap");
	}


	/// <summary>
	/// Waits the given seconds, then advances; every call site passes 12.
	/// </summary>
	IEnumerator testControl(int time){
		yield return new WaitForSeconds(time);
		StartCoroutine(nextTutorialStep());
	}
}
