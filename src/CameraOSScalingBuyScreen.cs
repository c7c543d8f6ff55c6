/*
 * Sets the child camera's orthographic size to the screen width divided by 100 and halved, for
 * example 5.4 on a 1080-wide screen. It reapplies this every frame so screen resizes are followed.
 */
using UnityEngine;

public class CameraOSScalingBuyScreen : MonoBehaviour
{
    Camera ca;
    void Start()
    {
        ca = GetComponentInChildren<Camera>();
        ca.orthographicSize = Screen.width / 100f / 2;
    }


    void Update()
    {
        ca.orthographicSize = Screen.width / 100f / 2;
    }
}
