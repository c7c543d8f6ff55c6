using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds inspector references only: the pause panel's continue and leave buttons.
/// </summary>
public class PauseGameUi : MonoBehaviour
{
    public Button continue_btn;
    public Button back_btn;
}
