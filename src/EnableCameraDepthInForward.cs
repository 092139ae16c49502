/*
 * On Start, switches the attached camera to depth texture mode only if no mode is set, leaving
 * other modes untouched.
 */
using UnityEngine;
	
[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour {

	void Start () {
		Set();
	}
		
	void Set()
	{
		// enable depth
		if(GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
		GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
	}
}
