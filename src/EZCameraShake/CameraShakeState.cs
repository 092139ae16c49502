/*
 * Enumerates four shake phases: fading in, fading out, sustained and inactive.
 */
using UnityEngine;

namespace EZCameraShake
{
    public enum CameraShakeState
    {
        FadingIn,
        FadingOut,
        Sustained,
        Inactive
    }
}
