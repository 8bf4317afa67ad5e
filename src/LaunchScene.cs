/*
 * Flashes two images alternately every 0.2 seconds forever and, after five cycles, loads the
 * configured scene in the background, activating it 2.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LaunchScene : MonoBehaviour {

	private AsyncOperation async;
	public Image pic1, pic2;
	int flashCount = 0;
	float time = 0.2f;

	void Start () {
		StartCoroutine (TurnOnOff ());
	}

	IEnumerator TurnOnOff(){
		while (true) {
			pic1.enabled = true;
			pic2.enabled = false;
			yield return new WaitForSeconds (time);
			pic1.enabled = false;
			pic2.enabled = true;
			yield return new WaitForSeconds (time);
			flashCount++;
			// Equality rather than >= means the load starts only once, since the counter keeps
			// rising.
			if (flashCount == 5) {
				StartCoroutine (LoadSceneRequest ());
			}
		}
	}

	IEnumerator LoadSceneRequest(){
		async = Application.LoadLevelAsync (MyGameConstants.sceneToLoad);
		async.allowSceneActivation = false;
		yield return new WaitForSeconds (2.5f);
		async.allowSceneActivation = true;
	}
}
