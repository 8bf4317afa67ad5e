/*
 * Shows the first child when anything enters this trigger, and hides it on exit unless the leaving
 * collider is tagged MyCar or MyCar_Trig.
 */
using UnityEngine;

public class CharacterManagerController : MonoBehaviour {

	public void OnTriggerEnter(Collider collider){
		gameObject.transform.GetChild (0).gameObject.SetActive (true);
	}

	public void OnTriggerExit(Collider collider){

		if (collider.gameObject.transform.tag.Equals ("MyCar") || collider.gameObject.transform.tag.Equals ("MyCar_Trig"))
			return;
		
		gameObject.transform.GetChild (0).gameObject.SetActive (false);
	}
}
