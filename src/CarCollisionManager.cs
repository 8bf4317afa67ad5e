/*
 * Reports a car hit when a collider tagged OtherCar_Col enters.
 */
using UnityEngine;

public class CarCollisionManager : MonoBehaviour {

	void OnTriggerEnter(Collider collider){

		if(collider.gameObject.transform.tag.Equals("OtherCar_Col")){
			VehicleDelegates.Instance.CarHit();
		}

	}
}
