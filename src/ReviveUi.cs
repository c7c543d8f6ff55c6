using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds inspector references only. car_go and timer_go are the two prompt texts, one per revive
/// type; timer_text and timer_slider show the countdown.
/// </summary>
public class ReviveUi : MonoBehaviour
{
    public Button yes_btn;
    public Button no_btn;
    public Animator num_ani;
    public GameObject car_go;
    public GameObject timer_go;
    public Text timer_text;
    public Image timer_slider;
}
