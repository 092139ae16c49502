using UnityEngine;
using UnityEngine.Advertisements;

public class AdBehaviour : MonoBehaviour {

	/// <summary>
	/// Determines whether this instance is ad ready.
	/// </summary>
	/// <returns><c>true</c> if this instance is ad ready; otherwise, <c>false</c>.</returns>
	public bool isAdReady()
	{
		return Advertisement.IsReady();
	}

	/// <summary>
	/// Show an Ad.
	/// </summary>
	public void showAd()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		
		// Passing null uses the default placement. It does not check readiness or pause the game,
		// so callers can check isAdReady first.
		Advertisement.Show(null, options);
	}

	/// <summary>
	/// Check the state of the Ad.
	/// </summary>
	/// <param name="result">Result.</param>
	void HandleShowResult(ShowResult result)
	{
		// Results are only logged, not reported.
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("Video completed.");
			break;
		case ShowResult.Skipped:
			Debug.LogWarning ("Video was skipped.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("Video failed to show.");
			break;
		}
	}
}
