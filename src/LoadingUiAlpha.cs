using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds inspector references only: the full-screen blocker and the delayed loading icon.
/// </summary>
public class LoadingUiAlpha : MonoBehaviour
{
    public Image bg;
    public GameObject icon;
}
