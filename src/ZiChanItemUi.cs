/*
 * Holds inspector-assigned references to an icon image and number text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZiChanItemUi : MonoBehaviour
{
    public Image icon;
    public Text num_text;
}
