/*
 * Switches a map camera each late update between a full-screen fixed view while touch is on and a
 * small inset view that follows a vehicle from above, clamped to the X and Z bounds. MapTouchStart
 * sets the touch flag, and Start subscribes VehicleSet to VehicleHasSet so the target to follow
 * can arrive later.
 */
using UnityEngine;

public class MapCameraController : MonoBehaviour {

	private Transform target;
	private bool hasTargetSet = false;
	private bool isZoom = false;
	public float camSize = 150f;
	public float minX = -937f;
	public float maxX = 27f;
	public float minZ = -152f;
	public float maxZ = 753f;

	private bool touchOn = false;

	public GameObject followDot;

	// Use this for initialization
	void Start () {

		VehicleDelegates.Instance.VehicleHasSet += VehicleSet;
	}

	// Update is called once per frame
	void LateUpdate () {

		if (touchOn) {
			isZoom = true;
			// Full-screen viewport with the camera held in place; the follow block below is
			// skipped while zoomed.
			updateCameraParameters (-409f, 1017f, -40.4f, 930f, 0f, 0f, 1f, 1f);
		}

		if (!touchOn) {
			isZoom = false;
			// Inset viewport in the upper-left area; this fixed position is overwritten below once
			// a target exists.
			updateCameraParameters (-1050f, 1017f, -912f, camSize, 0.026f, 0.63f, 0.16f, 0.18f);
			//camera started position
		}

		if (hasTargetSet && !isZoom) {
			// Sits 350 units above the target, then clamps each axis; a target x of 100 becomes
			// maxX 27.
			gameObject.transform.position = new Vector3 (target.position.x, target.position.y + 350f, target.position.z);
			if (transform.position.x > maxX)
				transform.position = new Vector3 (maxX, transform.position.y, transform.position.z);
			if(transform.position.x < minX)
				transform.position = new Vector3(minX, transform.position.y, transform.position.z);
			if(transform.position.z > maxZ)
				transform.position = new Vector3(transform.position.x, transform.position.y, maxZ);
			if(transform.position.z < minZ)
				transform.position = new Vector3(transform.position.x, transform.position.y, minZ);
		}


	}

	public void MapTouchStart(bool flag){
		touchOn = flag;
	}

	void updateCameraParameters (float posX, float posY, float posZ, float orthSize, float rectX, float rectY, float rectWidth, float rectHeight) {
		gameObject.transform.position = new Vector3 (posX, posY, posZ);
		// Update Camera Component 
		Camera camComponent = gameObject.GetComponent<Camera> ();
		camComponent.orthographicSize = orthSize;
		camComponent.rect = new Rect (rectX, rectY, rectWidth, rectHeight);

	}

	private void VehicleSet(GameObject vehicleGO)
	{
		target = vehicleGO.transform;
		hasTargetSet = true;
	}
}
