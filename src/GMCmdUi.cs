using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only inspector references and one flag, with no behavior of its own. Each prefab field
/// pairs with the content Transform above it.
/// </summary>
public class GMCmdUi : MonoBehaviour
{
    public InputField inputfield;
    public Button send_btn;
    //Drop-down menu 
    public Button drop_down_btn;        
    //history hideing.
    public GameObject history_close_btn;
    public GameObject history_slider_close_btn;
    //When drop down and draging the history back the click button.
    public Button back_btn;
    //Clear all
    public Button clear_btn;
    //history slider.
    public GameObject history_box;

    //cmdlist that is sended.
    public Transform cmd_content;
    public GameObject cmd_pre;
    //Get all the history cmds
    public Transform histroy_content;
    public GameObject histroy_pre;
    //All the history clear btn.
    public GameObject histroy_clear;
    //the rowlog
    public Text info_text;      
    //Used to control histroy history_text location
    public Transform history_text;
    //Content_Box text infortion
    public RectTransform content_box;
    //Control down drop is running
    public bool isClear = false;
    //content_box Scrollview of the level
    public ScrollRect infoscrollrect;
    //content_box Scrollview of the Vertical
    public ScrollRect historyscrollrect;
}
