using UnityEngine;

public class DotManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// OnBecameVisible and OnBecameInvisible fire only on change, so the starting state is
		// reported here.
		if (gameObject.GetComponent<Renderer> ().isVisible) {
			VehicleDelegates.Instance.DestionationVisible(true);
		} else {
			VehicleDelegates.Instance.DestionationVisible(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnBecameVisible() {
		VehicleDelegates.Instance.DestionationVisible(true);
	}

	void OnBecameInvisible() {
		VehicleDelegates.Instance.DestionationVisible(false);
	}
}
