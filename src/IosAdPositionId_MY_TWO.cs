/*
 * Holds a second iOS vertical reward video ad position code.
 */
using UnityEngine;

public static class IosAdPositionId_MY_TWO
{ 
    public const string REWARD_VIDEO_VERTICAL_CODE = "YOUR_TWO_REWARD_VIDEO_VERTICAL_CODE";
	
}
