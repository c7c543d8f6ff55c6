/*
 * Holds inspector-assigned references for one panel: a mask, two title objects, an item object and
 * its parent transform, six buttons, and five group objects. It defines no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class RouGeUi : MonoBehaviour
{
    public GameObject mask_panel;
    public GameObject title_zhanzhong;
    public GameObject title_lvup;
    public Transform item_trans;
    public GameObject item_go;
    public Button change_btn;
    public Button shouxia_btn; // 收下
    public Button ad_allin_btn;
    public Button ad_one_change_btn;
    public Button no_btn;
    public Button lvup_btn;
    public GameObject zhanqian_buji; // 战前布鸡.
    public GameObject zhanzhong_buji;
    public GameObject zhanzhong_zhiyuan;
    public GameObject dazhan_buji;
    public GameObject event_kongtou;
}
