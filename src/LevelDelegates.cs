using System;
using UnityEngine;

/// <summary>
/// The level's events. Instance is set in Awake, before any Start subscribes.
/// </summary>
public class LevelDelegates : MonoBehaviour {

	public static LevelDelegates Instance;

	public Action<string> TimerOver;
	public Action SetTheLevel, ReachedCustomer, ReachedDestination, CustomerInTaxi, LevelRestartedAfterVideo;
	public Action<GameObject> LevelHasSet;

	void Awake(){
		Instance = this;
	}
}
