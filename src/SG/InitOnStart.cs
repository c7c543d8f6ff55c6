/*
 * Pushes the inspector's item count into the sibling LoopScrollRect and fills its cells once at
 * Start.
 */
using UnityEngine;

namespace SG
{
	[RequireComponent(typeof (UnityEngine.UI.LoopScrollRect))]
	[DisallowMultipleComponent]
	public class InitOnStart : MonoBehaviour
	{
		public int totalCount = -1;

		void Start ()
		{
			UnityEngine.UI.LoopScrollRect it = GetComponent<UnityEngine.UI.LoopScrollRect>();
			it.totalCount = totalCount;
			it.RefillCells();
		}
	}

}
