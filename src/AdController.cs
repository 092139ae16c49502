/*
 * Each ShowAd call picks an AdMob interstitial or a Unity Ads video, and the outcome is logged to
 * Unity Analytics and, on non-Amazon device models, to Firebase. The adNetwork and adStatus fields
 * carry that outcome into SetAnalytics from whichever path ran. RequestInterstitial must run
 * before the first AdMob attempt, because interstitial is otherwise null. After every AdMob
 * attempt it runs again, so a new interstitial is always loading.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class AdController : MonoBehaviour {

	float adMobChance;
	private InterstitialAd interstitial;

	private string adNetwork;
	private string adStatus;

	public bool ShowAd()
	{
		// Random.Range with floats includes both ends, so the roll lies between 1 and 100 and
		// adMobChance works as a percentage, e.g. 30 sends about 30% of calls to AdMob.
		if(Random.Range (1f, 100f) <= adMobChance)
		{
			return ShowAdMobInterstitial();
		}
		return ShowUnityAd();
	}

	private bool hasInternetConnection() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return false;
		}
		return true;
	}

	public void RequestInterstitial() {
		string adUnitId = "ca-app-pub-0000000000000000/0000000000";

		// Initialize an InterstitialAd.
		this.interstitial = new InterstitialAd(adUnitId);
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		this.interstitial.LoadAd(request);
	}

	private bool ShowAdMobInterstitial()
	{
		adNetwork = "AdMob";
		if (hasInternetConnection())
		{
			if(this.interstitial.IsLoaded())
			{
				this.interstitial.Show();
				RequestInterstitial();
				adStatus = "finished";
				SetAnalytics();
				return true;
			}
			else
			{
				RequestInterstitial();
				// Falls back to Unity Ads when no interstitial has loaded yet. ShowUnityAd
				// overwrites adNetwork, so analytics report Unity Ads for this case.
				return ShowUnityAd();
			}
		}
		else
		{
			adStatus = "no internet";
			RequestInterstitial();
			SetAnalytics();
			return false;
		}
	}

	private bool ShowUnityAd()
	{
		// The game is paused before the readiness check. Each failure branch sets timeScale back
		// to 1, and after a successful show HandleShowResult does it.
		Time.timeScale = 0;
		adNetwork = "Unity Ads";
		if(hasInternetConnection())
		{
			if(Advertisement.IsReady())
			{
				ShowOptions options = new ShowOptions();
				options.resultCallback = HandleShowResult;
				Advertisement.Show (null, options);
				return true;
			}
			else
			{
				Time.timeScale = 1;
				adStatus = "not ready";
				SetAnalytics();
				return false;
			}
		}
		else
		{
			Time.timeScale = 1;
			adStatus = "no internet";
			SetAnalytics();
			return false;
		}
	}

	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			adStatus = "finished";
			break;
		case ShowResult.Skipped:
			adStatus = "skipped";
			break;
		case ShowResult.Failed:
			adStatus = "failed";
			break;
		}
		Time.timeScale = 1;
		SetAnalytics();
	}

	private void SetAnalytics()
	{
		// Unity Analytics
		var analyticsParams = new Dictionary<string, object>();
		analyticsParams.Add ("Network", adNetwork);
		analyticsParams.Add ("Level", SceneManager.GetActiveScene().name);
		analyticsParams.Add ("Status", adStatus);
		Analytics.CustomEvent ("Ad Display", analyticsParams);

		// Firebase Analytics for non-amazon device models
		if(!SystemInfo.deviceModel.Contains("Amazon"))
		{
			Parameter[] analyticsFirebaseParams = {
				new Parameter ("Network", adNetwork),
				new Parameter ("Level", SceneManager.GetActiveScene().name),
				new Parameter ("Status", adStatus)
			};
			FirebaseAnalytics.LogEvent ("Ad Display", analyticsFirebaseParams);
		}
	}
}
