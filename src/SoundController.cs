/*
 * Plays and stops audio sources in response to events raised through the SoundDelegate singleton.
 * Start subscribes one handler per event; the gameplay and level-result handlers take a flag that
 * plays the source when true and stops it when false, while the cue handlers only play.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
	public AudioSource gamePlaySound_Normal;
	public AudioSource gamePlaySound_PoliceChase;
	public AudioSource gamePlaySound_CriminalChase;
	public AudioSource buttonClick;
	public AudioSource levelCompleteSound;
	public AudioSource levelFailSound;
	public AudioSource goGoGo;
	public AudioSource catchCar;
	public AudioSource inHurry;
	public AudioSource keepQuite;

	/// <summary>
	/// Subscribing in Start means any event raised before this object's first frame reaches no
	/// handler here.
	/// </summary>
	void Start(){
		SoundDelegate.Instance.GamePlayNormalSound += PlayGamePlayNormal;
		SoundDelegate.Instance.GamePlayPoliceChaseSound += PlayGamePlayPolice;
		SoundDelegate.Instance.GamePlayCriminalChaseSound += PlayGamePlayCriminal;
		SoundDelegate.Instance.LevelSuccessSound += PlayLevelComplete;
		SoundDelegate.Instance.LevelFailSound += PlayLevelFail;
		SoundDelegate.Instance.ButtonClickSound += PlayButtonClick;
		SoundDelegate.Instance.InHurrySound += PlayInHurry;
		SoundDelegate.Instance.CatchCarSound += PlayCatchCar;
		SoundDelegate.Instance.KeepQuiteSound += PlayKeepQuite;
		SoundDelegate.Instance.GoGoSound += PlayGoGo;
	}

	/// <summary>
	/// Play on a source that is already playing restarts it from the beginning, so raising true
	/// twice restarts the track.
	/// </summary>
	public void PlayGamePlayNormal(bool flag){
		if (flag) {
			gamePlaySound_Normal.Play ();
		} else {
			gamePlaySound_Normal.Stop ();
		}
	}

	public void PlayGamePlayPolice(bool flag){
		if (flag) {
			gamePlaySound_PoliceChase.Play ();
		} else {
			gamePlaySound_PoliceChase.Stop ();
		}
	}

	public void PlayGamePlayCriminal(bool flag){
		if (flag) {
			gamePlaySound_CriminalChase.Play ();
		} else {
			gamePlaySound_CriminalChase.Stop ();
		}
	}

	/// <summary>
	/// The cue handlers take no argument, matching the parameterless delegates they are attached
	/// to.
	/// </summary>
	public void PlayButtonClick(){
		buttonClick.Play ();
	}

	public void PlayLevelComplete(bool flag){
		if (flag) {
			levelCompleteSound.Play ();
		} else {
			levelCompleteSound.Stop ();
		}
	}

	public void PlayLevelFail(bool flag){
		if (flag) {
			levelFailSound.Play ();
		} else {
			levelFailSound.Stop ();
		}
	}

	public void PlayGoGo(){
		goGoGo.Play ();
	}

	public void PlayCatchCar(){
		catchCar.Play ();
	}

	public void PlayInHurry(){
		inHurry.Play ();
	}

	public void PlayKeepQuite(){
		keepQuite.Play ();
	}
}
