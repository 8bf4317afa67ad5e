// Stand-in for Realistic Car Controller's camera and AI car: plain components that keep what they
// are given (no driving, no physics).
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
	public GameObject playerCar;
	public int cameraMode;

	public void SetPlayerCar(GameObject player) => playerCar = player;
	public void ChangeCamera() => cameraMode++;
	public override string Describe() => "camera view " + cameraMode + (playerCar ? " on " + playerCar.name : "");
}

public class RCC_AICarController : MonoBehaviour
{
	public bool isTarget;
	public GameObject carTarget;

	public override string Describe() => "AI car, isTarget " + isTarget + (carTarget ? ", carTarget " + carTarget.name : "");
}
