/*
 * Holds references to a history entry's text, delete button and own button.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryPreUi : MonoBehaviour
{
    public Text info_text;
    public Button del_button;
    public Button this_btn;
}
