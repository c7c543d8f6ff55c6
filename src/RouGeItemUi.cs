using UnityEngine;

/// <summary>
/// One offered choice of the rogue panel (RouGeUi.item_go); XRouGeUi only keeps a list of them.
/// </summary>
public class RouGeItemUi : MonoBehaviour
{
}
