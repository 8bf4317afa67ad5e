using UnityEngine;

/// <summary>
/// A pickup or drop-off point. When the taxi's body (tagged "MyCar") enters its trigger, a point
/// under level child 1 reaches the customer and one under level child 2 the destination. numSec
/// is the time or fuel given once the customer boards.
/// </summary>
public class PointModel : MonoBehaviour {

	public bool inHurry;
	public float numSec;

	void OnTriggerEnter(Collider collider){

		if(collider.gameObject.transform.tag.Equals("MyCar")){
			if(transform.parent == transform.parent.parent.GetChild(1)){
				LevelDelegates.Instance.ReachedCustomer();
			} else {
				LevelDelegates.Instance.ReachedDestination();
			}
		}
	}
}
