using System;
using UnityEngine;

/// <summary>
/// The game-wide events between the managers and the HUD. Instance is set in Awake, before any
/// Start subscribes.
/// </summary>
public class GameDelegates : MonoBehaviour {

	public static GameDelegates Instance;

	public Action<string> LogTheEvent, ShowObjectiveDialog;
	public Action<float> ShowFuelBar, ShowTimer;
	public Action<bool> InitDangerBar;
	public Action<int> ManageCoinBar;
	public Action InitFuelBar, ShowDangerBar, InitTimer, ShowDamageBar, InitDamageBar, ShowCoinBar;
	public Action ShowLevelSuccessDialog, ShowLevelFailDialog, ShowRateUsDialog;
	public Action ShowBustedScreen, ShowTimeOverScreen, ShowCriminalEscapedScreen, ShowFuelEndedScreen, ShowCriminalLostScreen;
	public Action StopTimerAnim, LoadingComplete;

	void Awake(){
		Instance = this;
	}
}
