/*
 * Calls Player.CalibrateAccelerator on every press and release, and counts presses so it can
 * advance the tutorial.
 */
using UnityEngine;

public class AccButtonTutorial : MonoBehaviour {

	private TutorialScript tutorialScript;
	private Player player;
	private int actionCounter;

	void Start () {
		tutorialScript = FindObjectOfType<TutorialScript>();
		player = FindObjectOfType<Player>();
	}

	void OnPress(bool isPressed) {
		if (isPressed) {
			player.CalibrateAccelerator();
			if(tutorialScript.resetPressTime){
				actionCounter += 1;
			}
			return;
		}
		player.CalibrateAccelerator();
		// Fires on the release after the third press counted while resetPressTime is set, and
		// clearing the flag and counter stops it from firing again.
		if(actionCounter >= 3 && tutorialScript.resetPressTime){
			tutorialScript.resetPressTime = false;
			actionCounter = 0;
			StartCoroutine(tutorialScript.nextTutorialStep());
		}
	}
}
