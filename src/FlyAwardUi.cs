/*
 * Holds inspector-assigned references to money and experience award objects; no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyAwardUi : MonoBehaviour
{
    public GameObject money; 
    public GameObject exp;
}
