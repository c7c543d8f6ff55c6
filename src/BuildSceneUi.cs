using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds inspector references only for the panel over an egg: the hatch/level-up button, its
/// price and the soldier's level.
/// </summary>
public class BuildSceneUi : MonoBehaviour
{
    public Button build_btn;
    public Text cost_text;
    public Text lv_text;
}
