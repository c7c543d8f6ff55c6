using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds inspector references only, one background per transition mode: enter_bg (enter_img
/// fades out), out_circle_bg (circle_img shrinks over out_circle_img, then circle_mask closes) and
/// out_fade_black_bg (out_fade_black_img fades in).
/// </summary>
public class CutSceneUi : MonoBehaviour
{
    public GameObject enter_bg;
    public GameObject out_circle_bg;
    public GameObject out_fade_black_bg;

    public Transform circle_img;
    public Image circle_mask;
    public Image out_circle_img;
    public Image out_fade_black_img;
    public Image enter_img;
}
