/*
 * Floating score label that shows "+value" and removes its parent once the alpha tween's delay
 * plus duration has passed.
 */
using UnityEngine;
using System.Collections;

public class HUDText : MonoBehaviour
{

    private float livingTime;

    // Use this for initialization
    void Start ()
    {
        livingTime = this.GetComponent<TweenAlpha>().delay + this.GetComponent<TweenAlpha>().duration;
        StartCoroutine(Destroy());
    }

	public void SetValue(int value)
    {
        this.GetComponent<UILabel>().text = "+" + value.ToString();
    }

	public IEnumerator Destroy()
    {
		yield return new WaitForSeconds(livingTime);
        // The parent is destroyed, not this object, so the label must sit one level below the
        // spawned root.
        Destroy(this.gameObject.transform.parent.gameObject);
	}
}
