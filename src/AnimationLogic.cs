/*
 * Runs delayed fades on the blackscreen object's TweenAlpha: after the given number of seconds,
 * FadeIn plays the tween forward and FadeOut plays it in reverse.
 */
using UnityEngine;
using System.Collections;

public class AnimationLogic : MonoBehaviour {

	public GameObject blackscreen;

	public void startFadeIn(float time){
		StartCoroutine(FadeIn(time));
	}

	public void startFadeOut(float time){
		StartCoroutine(FadeOut(time));
	}
	
	private IEnumerator FadeIn(float time){
		yield return new WaitForSeconds(time);
		blackscreen.GetComponent<TweenAlpha>().PlayForward();

	}

	private IEnumerator FadeOut(float time){
		yield return new WaitForSeconds(time);
		blackscreen.GetComponent<TweenAlpha>().PlayReverse();
	}

}
