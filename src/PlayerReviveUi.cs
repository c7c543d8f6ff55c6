using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds inspector references only: the countdown animation, number and ring of the player's
/// revive timer.
/// </summary>
public class PlayerReviveUi : MonoBehaviour
{
    public Animator ani;
    public Text time;
    public Image slider;
}
