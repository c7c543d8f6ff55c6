/*
 * Sets and counts down runTime, a random 0.5-0.9 s window that blocks non-forced cancels.
 */
using UnityEngine;

public partial class XFightObjectAI {

	void InitRunTime(){
		runTime = XShaiZi.Range (0.5f, 0.9f);
	}

	void UpdateRunTime(){
		if (runTime > 0) {
			runTime -= Time.deltaTime;
			if(runTime < 0){
				runTime =0;
			}
		}
	}
}
