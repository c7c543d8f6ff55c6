/*
 * Component holding a pool name and a pooled flag, with no behaviour of its own.
 */
using UnityEngine;

namespace SG
{
	[DisallowMultipleComponent]
	[AddComponentMenu ("")]
	public class PoolObject : MonoBehaviour
    {
        public string poolName;
		public bool isPooled = false;
	}
}
