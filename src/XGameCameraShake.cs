/*
 * Static wrappers that pass position or rotation camera shakes to XCameraShake, with a default
 * duration of 1 and a strength of 5.
 */
using System;
using UnityEngine;

public class XGameCameraShake
{
    public static void ShowPosShake(Transform shake_cam, Camera cam, GameObject looktarget, float shake_dt = 1.0f, float value = 5, Action cb = null)
    {
        XCameraShake.ShowPosShake(shake_cam, cam, looktarget, shake_dt, value, cb);
    }

    public static void ShowRotShake(Transform cam, float shake_dt = 1.0f, float value = 5, Action cb = null)
    {
        XCameraShake.ShowRotShake(cam, shake_dt, value, cb);
    }
}
