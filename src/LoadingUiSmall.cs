using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds inspector references only: the dimmed blocker and the spinning icon.
/// </summary>
public class LoadingUiSmall : MonoBehaviour
{
    public Image bg;
    public Transform icon;
}
