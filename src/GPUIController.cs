/*
 * Runs the in-level HUD and dialogs. Start subscribes its handlers to GameDelegates events, and
 * Update counts down the timer and the fuel bar and reports their end through
 * LevelDelegates.TimerOver. Each fail path sets levelFailType, which decides whether the fail
 * dialog offers extra fuel or extra time; fuel and time failures first show a two-second screen,
 * guarded by oneScreenTrue. Watching a rewarded video sets isFuelVideo or isTimeVideo, and the
 * reward handler uses that flag to grant 15 seconds, clear the fail state and restore the time
 * scale. Coins, level progress and rating choices are stored in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GPUIController : MonoBehaviour {

	public GameObject pauseDialog, rateUsDialog, objectiveDialog, levelFailDialog, levelCompleteDialog, loadingScreenDialog, timeOverScreen, fuelEndedScreen;
	public GameObject gameControls;
	public GameObject timer, fuelBar, coinBar, dangerBar, damageBar;
	/// <summary>
	/// timerStart and fuelStart gate the per-frame countdowns in Update; oneScreenTrue stays set
	/// from the first fuel-ended or time-over screen until a video reward clears it.
	/// </summary>
	private bool timerStart, dangerStart, damageStart, fuelStart, oneScreenTrue;
	/// <summary>
	/// The timer and the fuel bar share these fields: the timer counts numOfSecs down directly,
	/// while the fuel bar keeps numOfSecs as its full amount and drains numSecDeal.
	/// </summary>
	private float numOfSecs, numSecDeal;
	private string levelFailType = "";
	/// <summary>
	/// Marks which rewarded video was requested, so the reward handlers know whether to grant fuel
	/// or time.
	/// </summary>
	private bool isFuelVideo, isTimeVideo;

	public void incentivizUsers()
	{
		Debug.Log("incentivizeUser: "+isTimeVideo+" = "+isFuelVideo);
		// Time is checked first, so if both flags are set only the time reward is granted here.
		if(isTimeVideo == true)
		{
			TimeVideoReward();
		}
		else if(isFuelVideo == true)
		{
			FuelVideoReward();
		}
	}
	
	void Start ()
	{
		ConsoliGSSUtills.hideBanner();
		// The ad-completed event goes to FuelVideoReward, which checks both flags itself and
		// grants either fuel or time.
		ConsoliAds.onRewardedVideoAdCompletedEvent += FuelVideoReward;
		
		
		GameDelegates.Instance.ShowFuelBar += showFuelBar;
		GameDelegates.Instance.InitFuelBar += initFuelBar;
		
		GameDelegates.Instance.ShowDangerBar += showDangerBar;
		GameDelegates.Instance.InitDangerBar += initDangerBar;
		
		GameDelegates.Instance.ShowTimer += showTimerBar;
		GameDelegates.Instance.InitTimer += initTimer;
		
		GameDelegates.Instance.ShowDamageBar += showDamageBar;
		GameDelegates.Instance.InitDamageBar += initDamageBar;
		
		GameDelegates.Instance.ShowCoinBar += ShowCoinBar;
		GameDelegates.Instance.ManageCoinBar += ManageCoinBar;
		
		GameDelegates.Instance.ShowLevelSuccessDialog += ShowCompleteDialog;
		GameDelegates.Instance.ShowLevelFailDialog += ShowLevelFailDialog;
		GameDelegates.Instance.ShowRateUsDialog += ShowRateUsDialog;
		GameDelegates.Instance.ShowObjectiveDialog += ShowObjectiveDialog;
		
		GameDelegates.Instance.ShowBustedScreen += ShowBustedScreen;
		GameDelegates.Instance.ShowTimeOverScreen += ShowTimeOverScreen;
		GameDelegates.Instance.ShowCriminalEscapedScreen += ShowCriminalEscapedScreen;
		GameDelegates.Instance.ShowFuelEndedScreen += ShowFuelEndedScreen;
		GameDelegates.Instance.ShowCriminalLostScreen += ShowCriminalLostScreen;
		GameDelegates.Instance.StopTimerAnim += StopAllTimer;
		
		ShowCoinBar();
		
		// While the player hasn't chosen never, each level start adds one to RateCount, and the
		// dialog opens on every third start, e.g. at counts 3, 6 and 9.
		if(PlayerPrefs.GetInt("RateNever", 0) == 0)
		{
			PlayerPrefs.SetInt("RateCount", PlayerPrefs.GetInt("RateCount", 0) + 1);
			
			if(PlayerPrefs.GetInt("RateCount", 1) % 3 == 0)
			{
				ShowRateUsDialog();
			}
		}
	}
	
	void Update()
	{
		if(timerStart == true)
		{
			// Time.deltaTime is scaled, so at the pause time scale of 0.001 the countdown almost
			// stops as well.
			numOfSecs -= Time.deltaTime;
			numSecDeal = numOfSecs;
			
			// Clamping at zero keeps the display from going negative, and clearing timerStart
			// makes TimerOver fire only once.
			if(numSecDeal <= 0)
			{
				numSecDeal = 0;
				timerStart = false;
				LevelDelegates.Instance.TimerOver("time_over");
			}
			ManageTimerBar(TimerUtility.SecToMin(numSecDeal));
		}
		
		if(fuelStart == true)
		{
			ManageFuelBar();
		}
	}
	
	public void ShowObjectiveDialog(string levelText)
	{
		// Child 3 of the objective dialog holds the Text that shows the level description.
		objectiveDialog.transform.GetChild(3).gameObject.GetComponent<Text>().text = levelText;
		objectiveDialog.SetActive(true);
	}
	
	public void HideObjectiveDialog()
	{
		objectiveDialog.SetActive(false);
		gameControls.SetActive(true);
	}
	
	public void ShowPauseDialog()
	{
		// Slowing time to 0.001 rather than 0 gives a near-freeze; manageTimeScale scales the
		// physics step with it.
		manageTimeScale(0.001f);
		pauseDialog.SetActive(true);
		ConsoliGSSUtills.showAd(3);
	}
	
	public void ResumeGame()
	{
		// Resume also closes the rate-us dialog, so this one action closes both dialogs.
		manageTimeScale(1f);
		pauseDialog.SetActive(false);
		rateUsDialog.SetActive(false);
	}
	
	public void NextLevel()
	{
		// Advances the saved level and caps it at 20: at level 20 the stored value becomes 21 and
		// is set back to 20, so the last level replays.
		PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel", 1) + 1);
		if(PlayerPrefs.GetInt("CurrentLevel", 1) > 20)
		{
			PlayerPrefs.SetInt("CurrentLevel", 20);
		}
		MyGameConstants.sceneToLoad = 1;
		loadingScreenDialog.SetActive(true);
	} 
	
	public void GotoMainMenu()
	{
		// Time.timeScale carries over between scenes, so it is reset here because a pause or fail
		// dialog leaves it at 0.001.
		manageTimeScale(1f);
		MyGameConstants.sceneToLoad = 0;
		loadingScreenDialog.SetActive(true);
		ConsoliGSSUtills.showAd(1);
	} 
	
	public void RestartLevel()
	{
		manageTimeScale(1f);
		MyGameConstants.sceneToLoad = 1;
		loadingScreenDialog.SetActive(true);
	} 	
	
	
	/* 
	 * MISC
	*/

	public void ShowCompleteDialog()
	{
		SoundDelegate.Instance.GamePlayNormalSound(false);
		SoundDelegate.Instance.GamePlayCriminalChaseSound(false);
		SoundDelegate.Instance.GamePlayPoliceChaseSound(false);
		SoundDelegate.Instance.LevelSuccessSound(true);
		
		// Unlocks the level after the one just played, capped at 20. For example, finishing level
		// 7 stores 8, unless a later level is already unlocked.
		if(PlayerPrefs.GetInt("LevelUnlocked", 1) < PlayerPrefs.GetInt("CurrentLevel", 1) + 1)
		{
			PlayerPrefs.SetInt("LevelUnlocked", PlayerPrefs.GetInt("CurrentLevel", 1) + 1);
		}
		
		// Caps the unlock at 20: finishing level 20 would store 21, which is cut back to 20.
		if(PlayerPrefs.GetInt("LevelUnlocked", 1) > 20)
		{
			PlayerPrefs.SetInt("LevelUnlocked", 20);
		}
		
		levelCompleteDialog.SetActive(true);
		GameDelegates.Instance.LogTheEvent("Level Success");
		ConsoliGSSUtills.showAd(2);
	} 
	
	public void ShowLevelFailDialog()
	{
		SoundDelegate.Instance.GamePlayNormalSound(false);
		SoundDelegate.Instance.GamePlayCriminalChaseSound(false);
		SoundDelegate.Instance.GamePlayPoliceChaseSound(false);
		SoundDelegate.Instance.LevelFailSound(true);
		
		// levelFailType decides which of these two offers, if either, is shown.
		GameObject fullTank = levelFailDialog.transform.GetChild(5).gameObject;
		GameObject extraTime = levelFailDialog.transform.GetChild(6).gameObject;
		
		if(levelFailType == "fuel")
		{
			fullTank.SetActive(true);
			extraTime.SetActive(false);
		}
		else if(levelFailType == "time")
		{
			fullTank.SetActive(false);
			extraTime.SetActive(true);
		}
		else
		{
			// Busted, escaped and lost failures offer no video reward.
			fullTank.SetActive(false);
			extraTime.SetActive(false);
		}
		
		levelFailDialog.SetActive(true);
		// Time stays slowed after this until a reward, a restart or a menu exit restores it.
		manageTimeScale(0.001f);
		GameDelegates.Instance.LogTheEvent("Level Fail");
		ConsoliGSSUtills.showAd(2);
	} 
	
	public void ShowRateUsDialog()
	{
		rateUsDialog.SetActive(true);
	} 
	
	public void RemindMeLaterClicked()
	{
		rateUsDialog.SetActive(false);
	} 
	
	public void RateNeverClicked()
	{
		// With RateNever set to 1, Start stops counting and showing the dialog in later sessions.
		PlayerPrefs.SetInt("RateNever", 1);
		rateUsDialog.SetActive(false);
	} 
	
	public void RateUsClicked()
	{
		rateUsDialog.SetActive(false);
		
		Application.OpenURL(ConsoliAds.Instance.RateUsURL());
	} 
	
	IEnumerator LoadingComplete()
	{
		yield return new WaitForSeconds(2f);
		GameDelegates.Instance.LoadingComplete();
	}
	
	public void showDangerBar()
	{
		dangerBar.SetActive(true);
	}
	
	public void initDangerBar(bool flag)
	{
		// Child 0 of the danger bar is the warning, shown while the chase car is in the zone.
		dangerStart = flag;
		dangerBar.transform.GetChild(0).gameObject.SetActive(dangerStart);
	}
	
	
	public void showTimerBar(float numSec)
	{
		// Only stores the seconds; the countdown starts when initTimer runs.
		numOfSecs = numSec;
		timer.SetActive(true);
	}
	
	public void initTimer()
	{
		// A zero or negative length reports time over at once instead of starting the countdown.
		if(numOfSecs > 0)
		{
			timerStart = true;
		}
		else
		{
			timerStart = false;
			LevelDelegates.Instance.TimerOver("time_over");
		}
	}

	void ManageTimerBar(string timerStr)
	{
		timer.transform.GetChild(0).gameObject.GetComponent<Text>().text = timerStr;
	}
	
	public void showFuelBar(float numSec)
	{
		numOfSecs = numSec;
		numSecDeal = numSec;
		
		fuelBar.SetActive(true);
	}
	
	public void initFuelBar()
	{
		fuelBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = 1f;
		fuelStart = true;
	}

	void ManageFuelBar()
	{
		numSecDeal -= Time.deltaTime;
		// The fill is remaining fuel over total: with 30 seconds of fuel, after 12 seconds it is
		// 18/30 = 0.6.
		fuelBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = numSecDeal/numOfSecs;
		
		// Once drained, the bar is pinned at zero, the drain stops and TimerOver reports fuel,
		// which LevelController turns into the fuel-ended screen.
		if(fuelBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount <= 0)
		{
			fuelBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = 0;
			fuelStart = false;
			LevelDelegates.Instance.TimerOver("fuel");
		}
	}
	
	public void ShowCoinBar()
	{
		coinBar.SetActive(true);
		coinBar.transform.GetChild(0).gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("MyCoins", 1).ToString();
	}
	
	public void ManageCoinBar(int val)
	{
		// Adds val to the saved total and shows the result: a default of 1 plus a 100-coin reward
		// gives 101.
		PlayerPrefs.SetInt("MyCoins", PlayerPrefs.GetInt("MyCoins", 1) + val);
		coinBar.transform.GetChild(0).gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("MyCoins", 1).ToString();
	}
	
	public void showDamageBar()
	{
		damageBar.SetActive(true);
	}
	
	public void initDamageBar()
	{
		// The first call fills the bar, and each later one, a hit, takes a fifth off it.
		Image damage = damageBar.transform.GetChild(0).gameObject.GetComponent<Image>();
		if(damageStart == false)
		{
			damage.fillAmount = 1f;
			damageStart = true;
		}
		else
		{
			// Five hits take a full bar to about zero: 1, 0.8, 0.6, 0.4, 0.2, 0.
			damage.fillAmount -= 0.2f;
		}
	}
	
	
	
	public void ShowFuelEndedScreen()
	{
		// Only the first fuel-ended or time-over screen is shown; later calls return until a video
		// reward clears oneScreenTrue.
		if(oneScreenTrue == true) 
		{ 
			return;
		}
		
		oneScreenTrue = true;
		
		levelFailType = "fuel";
		fuelEndedScreen.SetActive(true);
		
		// HideScreen swaps this screen for the fail dialog after two seconds.
		StartCoroutine(HideScreen(fuelEndedScreen));
	}
	
	public void ShowTimeOverScreen()
	{
		if(oneScreenTrue == true) 
		{ 
			return;
		}
		
		oneScreenTrue = true;
		
		levelFailType = "time";
		timeOverScreen.SetActive(true);
		
		StartCoroutine(HideScreen(timeOverScreen));
	}
	
	public void ShowBustedScreen()
	{
		// These failures go straight to the fail dialog, with no interim screen and no
		// oneScreenTrue check.
		levelFailType = "busted";
		ShowLevelFailDialog();
	}
	
	public void ShowCriminalEscapedScreen()
	{
		levelFailType = "escaped";
		ShowLevelFailDialog();
	}
	
	public void ShowCriminalLostScreen()
	{
		levelFailType = "lost";
		ShowLevelFailDialog();
	}
	
	IEnumerator HideScreen(GameObject screen)
	{
		yield return new WaitForSeconds(2f);
		
		screen.SetActive(false);
		
		ShowLevelFailDialog();
	}
	
	public void ChangeCamera()
	{
		FindObjectOfType<RCC_Camera>().ChangeCamera();
	}
	
	public void StopAllTimer()
	{
		Debug.Log("StopAllTimer");
		// Runs when a level is won, so neither countdown can report time over or empty fuel
		// afterwards.
		timerStart = false;
		fuelStart = false;
	}
	
	public void WatchVideoForFuel()
	{
		ConsoliGSSUtills.showRewardedVideo();
		isFuelVideo = true;
	}
	
	public void WatchVideoForTime()
	{
		ConsoliGSSUtills.showRewardedVideo();
		isTimeVideo = true;
	}
	
	public void FuelVideoReward()
	{
		// Fuel is checked before time. Each branch clears its own flag, so one video grants one
		// reward; it then restarts a 15-second countdown, clears the one-screen guard, lets
		// LevelController clear its end flags and returns time to normal speed.
		if(isFuelVideo == true)
		{
			isFuelVideo = false;
			levelFailDialog.SetActive(false);
			LevelDelegates.Instance.LevelRestartedAfterVideo();
			showFuelBar(15f);
			initFuelBar();
			oneScreenTrue = false;
			manageTimeScale(1f);
			GameDelegates.Instance.LogTheEvent("Video Reward For Extra Fuel");
		}
		else if(isTimeVideo == true)
		{
			isTimeVideo = false;
			levelFailDialog.SetActive(false);
			LevelDelegates.Instance.LevelRestartedAfterVideo();
			showTimerBar(15f);
			initTimer();
			oneScreenTrue = false;
			manageTimeScale(1f);
			GameDelegates.Instance.LogTheEvent("Video Reward For Extra Time");
		}
	}
	
	/// <summary>
	/// Grants 15 seconds without checking any flag, and clears isTimeVideo.
	/// </summary>
	public void TimeVideoReward()
	{
		isTimeVideo = false;
		levelFailDialog.SetActive(false);
		LevelDelegates.Instance.LevelRestartedAfterVideo();
		showTimerBar(15f);
		initTimer();
		oneScreenTrue = false;
		manageTimeScale(1f);
		GameDelegates.Instance.LogTheEvent("Video Reward For Extra Time");
	}
	
	void manageTimeScale(float timeScale) 
	{
		Time.timeScale = timeScale;
        // Keeps the physics step in proportion to game time: at a scale of 1 the step is 0.02 s,
        // and at 0.001 it is 0.00002 s.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
	}
	
}
