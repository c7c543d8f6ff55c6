/*
 * Returns null for every sid, because the switch has only a default case.
 */
using UnityEngine;

public class XEventCreate {

	public static XEventObject Create( string sid, float x , float z ){
		switch (sid) {
		default:
			return null;
		}
	}
}
