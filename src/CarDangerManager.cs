/*
 * Shows a danger bar while another car is inside this trigger, and ends the level as criminal
 * after five seconds inside.
 */
using UnityEngine;

public class CarDangerManager : MonoBehaviour {

	private int count = 0;

	public void OnTriggerEnter(Collider collider){

		if(collider.gameObject.transform.tag.Equals("OtherCar_Col")){
			count += 1;
			Invoke ("CheckDelay", 5);
			GameDelegates.Instance.InitDangerBar(true);
		}
	}

	public void OnTriggerExit(Collider collider){

		if(collider.gameObject.transform.tag.Equals("OtherCar_Col")){
			CancelInvoke ("CheckDelay");
			GameDelegates.Instance.InitDangerBar(false);
			// Entries are never reset, so every exit after the fourth entry ends the level.
			if (count > 3) {
				LevelDelegates.Instance.TimerOver("criminal");
			}
		}
	}

	void CheckDelay(){
		LevelDelegates.Instance.TimerOver("criminal");
	}

	 
}
