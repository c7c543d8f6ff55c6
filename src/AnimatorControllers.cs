/*
 * A component that exposes a list of RuntimeAnimatorController assets in the Inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimatorControllers : MonoBehaviour {

	public List<RuntimeAnimatorController> controllers;

}
