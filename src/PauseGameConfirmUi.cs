using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds inspector references only: the question and the confirm and cancel buttons.
/// </summary>
public class PauseGameConfirmUi : MonoBehaviour
{
    public Text desc_text;
    public Button confirm_btn;
    public Button cancel_btn;
}
