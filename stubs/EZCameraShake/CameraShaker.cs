// Replacement for EZ Camera Shake: each shake fades in, then out, through the CameraShakeState
// states, and offsets the camera it sits on; once every shake is Inactive the camera is back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        class Shake
        {
            public float magnitude, roughness, fadeInTime, fadeOutTime, amount, tick;
            public CameraShakeState state = CameraShakeState.FadingIn;
        }

        readonly List<Shake> shakes = new List<Shake>();
        Vector3 restPosition;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Unlike EZ Camera Shake, whose ShakeOnce returns the shake instance and also turns the
        /// camera, this stub returns nothing and moves only local x and y.
        /// </summary>
        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            if (shakes.Count == 0) restPosition = transform.localPosition;
            shakes.Add(new Shake { magnitude = magnitude, roughness = roughness, fadeInTime = fadeInTime, fadeOutTime = fadeOutTime });
        }

        void LateUpdate()
        {
            if (shakes.Count == 0) return;
            Vector3 offset = Vector3.zero;
            foreach (Shake s in shakes)
            {
                if (s.state == CameraShakeState.FadingIn)
                {
                    s.amount = s.fadeInTime > 0f ? Math.Min(1f, s.amount + Time.deltaTime / s.fadeInTime) : 1f;
                    if (s.amount >= 1f) s.state = CameraShakeState.FadingOut;
                }
                else if (s.state == CameraShakeState.FadingOut)
                {
                    s.amount = s.fadeOutTime > 0f ? Math.Max(0f, s.amount - Time.deltaTime / s.fadeOutTime) : 0f;
                    if (s.amount <= 0f) s.state = CameraShakeState.Inactive;
                }
                s.tick += Time.deltaTime * s.roughness;
                float size = s.magnitude * s.amount * 0.05f;
                offset = offset + new Vector3((float)Math.Sin(s.tick * 3.1f) * size, (float)Math.Sin(s.tick * 2.3f + 1f) * size, 0f);
            }
            shakes.RemoveAll(s => s.state == CameraShakeState.Inactive);
            transform.localPosition = restPosition + (shakes.Count == 0 ? Vector3.zero : offset);
        }
    }
}
