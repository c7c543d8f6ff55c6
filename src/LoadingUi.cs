/*
 * Holds inspector-assigned references to a fill image, texts, four buttons and a background
 * object; it has no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingUi : MonoBehaviour
{
    public Image slider;
    public Text slider_text;
    public Button shiling_btn;
    public Button shiling_back_btn;
    public Text shiling_text;
    public GameObject shiling_bg;
    public Button ftp_btn;
    public Text load_state;
}
