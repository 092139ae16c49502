using UnityEngine;

/// <summary>
/// The options panel. It opens when the app is paused while onPauseShowOptions is set; open, it
/// pauses the game.
/// </summary>
public class OptionControl : MonoBehaviour {

	[HideInInspector]
	public bool onPauseShowOptions = true;
	private TweenAlpha panel;

	void Start () {
		panel = GetComponent<TweenAlpha>();
	}

	void OnApplicationPause(bool paused) {
		if (paused && onPauseShowOptions) {
			OpenOptions();
		}
	}

	public void OpenOptions() {
		Time.timeScale = 0f;
		panel.PlayForward();
	}

	public void CloseOptions() {
		panel.PlayReverse();
		Time.timeScale = 1f;
	}
}
