using System;
using UnityEngine;

/// <summary>
/// The sound events that SoundController plays. Instance is set in Awake, before any Start
/// subscribes.
/// </summary>
public class SoundDelegate : MonoBehaviour {

	public static SoundDelegate Instance;

	public Action<bool> GamePlayNormalSound, GamePlayPoliceChaseSound, GamePlayCriminalChaseSound, LevelSuccessSound, LevelFailSound;
	public Action ButtonClickSound, InHurrySound, CatchCarSound, KeepQuiteSound, GoGoSound;

	void Awake(){
		Instance = this;
	}
}
