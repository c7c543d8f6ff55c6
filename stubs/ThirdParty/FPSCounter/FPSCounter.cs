// Stand-in for the FPS counter asset (no Unity here): the showFPS switch; nothing is drawn.
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    public bool showFPS = true;
}
