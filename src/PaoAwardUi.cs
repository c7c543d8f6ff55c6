/*
 * Holds inspector references to money and experience objects, their texts, a canvas group and a
 * box; no logic.
 */
using DG.Tweening;
using Michsky.UI.Dark;
using UnityEngine;
using UnityEngine.UI;

public class PaoAwardUi : MonoBehaviour
{
    public GameObject money;
    public Text moneyText;
    public GameObject exp;
    public Text expText;
    public CanvasGroup canvasGroup;
    public Transform box;
}
