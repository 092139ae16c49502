using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Debug unityAd to debug.
/// </summary>
public class UnityAdsButton : MonoBehaviour {

	/// <summary>
	/// Raises the GU event.
	/// </summary>
	void OnGUI () {
		
		// A fixed pixel rect in the top-left corner, not scaled to the screen.
		Rect buttonRect = new Rect(10, 10, 150, 50);
		
		var label = Advertisement.IsReady() ? "Show Ad" : "Waiting...";
		if (GUI.Button(buttonRect, label)) {
			// Shows with no result callback, so the outcome goes unreported.
			Advertisement.Show();
		}
	}
}
