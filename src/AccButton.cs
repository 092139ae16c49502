/*
 * Calls the scene's Player.CalibrateAccelerator both when the button is pressed and when it is
 * released.
 */
using UnityEngine;

public class AccButton : MonoBehaviour {

	private Player player;

	void Start () {
		player = FindObjectOfType<Player>();
	}

	void OnPress(bool isPressed) {
		if (isPressed) {
			player.CalibrateAccelerator();
			return;
		}
		player.CalibrateAccelerator();
	}
}
