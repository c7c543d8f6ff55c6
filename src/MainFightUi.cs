using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds inspector references only; XMainFightUi drives them. nextWaveBtn and nextSlider sit
/// inside nextWaveGo, the next-wave warning that shows while another wave may be called.
/// </summary>
public class MainFightUi : MonoBehaviour
{
    public Text moneyText;
    public Text waveText;
    public Text lifeText;
    // 精灵等级
    public Text expLv;
    public Image expSlider;
    public GameObject sliderGo;

    public Button backBtn;
    public Button gmBtn;

    // 下一波预警
    public GameObject nextWaveGo;
    public Button nextWaveBtn;
    public Image nextSlider;
    public GameObject nextWaveDesc;
    public Text nextWaveText;

    // 摇杆
    public GameObject etcJoystick;
    // 浮动摇杆
    public ETCJoystick etcJoystickAir;
}
