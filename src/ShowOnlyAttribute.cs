/*
 * An empty PropertyAttribute subclass that carries no data and works only as a marker.
 */
using UnityEngine;

	public class ShowOnlyAttribute : PropertyAttribute
	{
		public ShowOnlyAttribute()
		{

		}
	}
