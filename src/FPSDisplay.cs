/*
 * Logs a smoothed frame time and frame rate on every frame.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        // Exponential moving average: each frame moves the estimate 10% of the way toward the new
        // delta.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        Debug.Log(string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps));
    }
}
