using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds inspector references only for the result screen: the win and lose titles, the stage
/// line, the reward list and the button that leaves the screen.
/// </summary>
public class JieSuanUi : MonoBehaviour
{
    public GameObject win_go;
    public GameObject lose_go;
    public Text stage_text;
    public Text reward_text;
    public Button close_btn;
}
