/*
 * Spawns the player's taxi and an AI-driven second vehicle into the current level, and runs the
 * passenger cut scenes, guidance arrow and hit counting. Start reads the chosen taxi from
 * PlayerPrefs and subscribes to level and vehicle events; LevelHasSet must arrive first, since
 * initVehicle stores the level and taxi the other handlers read. Level children are used by index:
 * 0 is the taxi spawn, 1 and 2 hold arrow targets, 3 is the second vehicle's spawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class VehicleManagerController : MonoBehaviour {

	private int currentTaxi;

	private Transform spawnPosition;

	private GameObject currentTaxiGO;
	private GameObject otherVehicleGO;
	private GameObject currentCutScene;

	private GameObject currentLevel;

	public GameObject[] vehicles;
	public GameObject[] cutScenes;

	private LevelModel levelModel;

	private string customerType;

	private GameObject cutScene;

	private GameObject arrow;

	private int carHitCount = 0;

	bool isVehicleSet = false;
	bool isCustomerInTaxi = false;

	Transform currentDest;

	public GameObject backMirrorFrame;

	void Start () {
		// Defaults to 1 when no taxi was saved, selecting the prefab named Taxi_1.
		currentTaxi  = PlayerPrefs.GetInt ("CurrentTaxi", 1);

		LevelDelegates.Instance.LevelHasSet += initVehicle;
		VehicleDelegates.Instance.InitiateOtherVehicle += InitOtherVehicle;
		VehicleDelegates.Instance.PlayCutScene += PlayCutScene;
		LevelDelegates.Instance.TimerOver += TimeOver;
		VehicleDelegates.Instance.DestionationVisible += DestionationVisible;
		LevelDelegates.Instance.CustomerInTaxi += CustomerInTaxi;
		VehicleDelegates.Instance.CarHit += CarHit;
	}
	
	void Update () {
		if (isVehicleSet) {
			// Once the customer is aboard, the arrow tracks level child 2's first child instead of
			// child 1's.
			if (isCustomerInTaxi) {
				arrow.transform.LookAt (currentLevel.transform.GetChild (2).GetChild(0).position);
			} else {
				arrow.transform.LookAt (currentLevel.transform.GetChild (1).GetChild(0).position);
			}
		}
	}

	void initVehicle(GameObject levelGO){
		currentLevel = levelGO;
		spawnPosition = levelGO.transform.GetChild (0);
		// Picks the prefab named Taxi_ plus the saved index, e.g. index 3 matches Taxi_3; if none
		// matches, no taxi spawns and isVehicleSet stays false.
		for (int i = 0; i < vehicles.Length; i++) {
			if (vehicles [i].name == "Taxi_" + currentTaxi) {
				InstantiateVehicle (vehicles [i]);
				break;
			}
		}
	}

	public void InitOtherVehicle(){
		levelModel = currentLevel.GetComponent<LevelModel> ();
		// Cop and spy levels share prefab index 5 and criminal levels use index 4; a level with
		// none of these flags spawns nothing.
		if (levelModel.isCop) {
			InstantiateOtherVehicle (vehicles [5]);
		} else if (levelModel.isSpy) {
			InstantiateOtherVehicle (vehicles [5]);
		} else if (levelModel.isCriminal) {
			InstantiateOtherVehicle (vehicles [4]);
		}
	}

	void InstantiateVehicle(GameObject taxi){
		currentTaxiGO = Instantiate (taxi)as GameObject;
		currentTaxiGO.transform.position = spawnPosition.position;
		currentTaxiGO.transform.rotation = spawnPosition.rotation;
		if (FindObjectOfType<RCC_Camera> ()) {
			FindObjectOfType<RCC_Camera> ().SetPlayerCar (currentTaxiGO);
		}
		VehicleDelegates.Instance.VehicleHasSet.Invoke (currentTaxiGO);
		isVehicleSet = true;
		// The taxi prefab needs a child named DD, which Update and DestionationVisible use as the
		// arrow.
		arrow = currentTaxiGO.transform.FindChild ("DD").gameObject;
	}

	void InstantiateOtherVehicle(GameObject otherVehicle){
		Transform spawnPosition = currentLevel.transform.GetChild (3);
		otherVehicleGO = Instantiate (otherVehicle)as GameObject;
		otherVehicleGO.transform.position = spawnPosition.position;
		otherVehicleGO.transform.rotation = spawnPosition.rotation;
		RCC_AICarController rCC_AICarController = otherVehicleGO.GetComponent<RCC_AICarController> ();
		// Only on criminal levels is the AI car marked as the target; in every case it is given
		// the player's taxi.
		if (levelModel.isCriminal) {
			rCC_AICarController.isTarget = true;
		} else {
			rCC_AICarController.isTarget = false;
		}
		rCC_AICarController.carTarget = currentTaxiGO;
		otherVehicleGO.SetActive (true);
	}

	void IgniteVehicle(){
	}

	void StartOtherVehicle(){
	}

	public void PlayCutScene(string type, bool isEnter){
		switch (type) {
		case "boy":
		default:
			cutScene = Instantiate (cutScenes [0])as GameObject;
			break;
		case "girl":
			cutScene = Instantiate (cutScenes [1])as GameObject;
			break;
		case "lady":
			cutScene = Instantiate (cutScenes [2])as GameObject;
			break;
		case "criminal":
			cutScene = Instantiate (cutScenes [3])as GameObject;
			break;
		case "cop":
			cutScene = Instantiate (cutScenes [4])as GameObject;
			break;
		case "spy":
			cutScene = Instantiate (cutScenes [5])as GameObject;
			break;
		}

		string entryPoint, animationName;
		int timeOffset = 0;
		// Entering subtracts 2 seconds from the clip length and exiting 1, so the cut scene ends
		// that much before its animation does.
		if (isEnter) {
			entryPoint = "CharacterPoint_Enter";
			animationName = "car_enter_wo_door_open";
			timeOffset = 2;
		} else {
			entryPoint = "CharacterPoint_Exit";
			animationName = "exiting_car";
			timeOffset = 1;
		}

		cutScene.transform.position = currentTaxiGO.transform.FindChild (entryPoint).position;
		cutScene.transform.rotation = currentTaxiGO.transform.FindChild (entryPoint).rotation;
		// Kinematic keeps physics from moving the taxi during the animation; DestroyCutScene turns
		// it back off.
		currentTaxiGO.GetComponent<Rigidbody> ().isKinematic = true;
		Animation anim = cutScene.GetComponent<Animation> ();
		anim.Play (animationName);
		StartCoroutine (DestroyCutScene (anim [animationName].length - timeOffset));
	}

	IEnumerator DestroyCutScene(float time){
		yield return new WaitForSeconds (time);
		// Raised after both entering and exiting scenes, so isCustomerInTaxi is also set when a
		// customer leaves.
		LevelDelegates.Instance.CustomerInTaxi.Invoke ();
		currentTaxiGO.GetComponent<Rigidbody> ().isKinematic = false;
		Destroy (cutScene);
	}

	public void CustomerInTaxi(){
		isCustomerInTaxi = true;
	}

	public void CarHit(){
		carHitCount++;
		GameDelegates.Instance.InitDamageBar.Invoke ();
		// Uses levelModel, which only InitOtherVehicle assigns. Cop levels end as caught after 5
		// hits; others end as busted at the taxi's saved strength, default 5, e.g. strength 3 ends
		// on the third hit.
		if (levelModel.isCop) {
			if (carHitCount >= 5) {
				LevelDelegates.Instance.TimerOver.Invoke ("caught");
			}
		} else {
			if (carHitCount >= PlayerPrefs.GetInt ("Taxi" + currentTaxi + "Strength", 5)) {
				LevelDelegates.Instance.TimerOver.Invoke ("busted");
			}
		}
	}

	public void DestionationVisible(bool flag){
		// Hides the arrow while the destination is visible and shows it otherwise.
		arrow.SetActive (!flag);
	}


	public void MakeBackCameraVisible(bool isVisible){
		backMirrorFrame.SetActive (isVisible);
		currentTaxiGO.transform.FindChild ("BackCamera").gameObject.SetActive(isVisible);
	}

	public void TimeOver(string type){

	}
}
