/*
 * Ends the level as lost three seconds after another car leaves this trigger.
 */
using UnityEngine;

public class CarOutOfSightManager : MonoBehaviour {

	public void OnTriggerEnter(Collider collider){
		// Any entering collider cancels it, tagged or not.
		CancelInvoke ("CheckDelay");

	}

	public void OnTriggerExit(Collider collider){

		if(collider.gameObject.transform.tag.Equals("OtherCar_Col")){
			Invoke ("CheckDelay",3);

		}
	}

	void CheckDelay(){
		LevelDelegates.Instance.TimerOver("lost");
	}
}
