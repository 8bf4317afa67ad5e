using System;
using UnityEngine;

/// <summary>
/// The vehicles' events. Instance is set in Awake, before any Start subscribes.
/// </summary>
public class VehicleDelegates : MonoBehaviour {

	public static VehicleDelegates Instance;

	public Action CarHit, InitiateOtherVehicle;
	public Action<bool> DestionationVisible;
	public Action<GameObject> VehicleHasSet;
	public Action<string, bool> PlayCutScene;

	void Awake(){
		Instance = this;
	}
}
