/*
 * Static helpers that shake a camera transform's position or rotation with DOTween. When the shake
 * completes, they reset it to the world origin or to zero rotation and then invoke the callback.
 * The position shake is skipped when the look target is outside the camera's view.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class XCameraShake
{
    static bool is_shake = false;
    public static void ShowPosShake(Transform shake_cam, Camera cam, GameObject looktarget, float shake_dt = 1.0f, float value = 5, Action cb = null)
    {
        if (!IsCameraVisible(cam, looktarget))
        {
            return;
        }

        IShake();
        is_shake = true;

        // Uses a vibrato of 10 and randomness of 90, and the final true makes the shake fade out.
        shake_cam.DOShakePosition(shake_dt, value, 10, 90, false, true).OnComplete(() =>
        {
            shake_cam.position = Vector3.zero;
            is_shake = false;
            cb?.Invoke();
        }
        );

    }

    public static void ShowRotShake(Transform cam, float shake_dt = 1.0f, float value = 5, Action cb = null)
    {
        IShake();
        is_shake = true;

        Vector3 strength = new Vector3(value, value, value);
        cam.DOShakeRotation(shake_dt, strength, 10, 90, true).OnComplete(() =>
        {
            cam.eulerAngles = Vector3.zero;
            is_shake = false;
            cb?.Invoke();
        });
    }
    static void IShake()
    {
    }

    public static bool IsCameraVisible(Camera camera, GameObject go)
    {
        Vector3 ViewPos = camera.WorldToViewportPoint(go.transform.position);
        // Viewport x and y must lie strictly inside 0 to 1, and z, the distance in front of the
        // camera, must fall within the clip planes, so objects behind the camera fail.
        if (ViewPos.x > 0.0 && ViewPos.x < 1.0 && ViewPos.y > 0.0
            && ViewPos.y < 1.0 && ViewPos.z >= camera.nearClipPlane && ViewPos.z <= camera.farClipPlane)
        {
            return true;
        }
        return false;
    }

}
