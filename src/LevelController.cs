/*
 * Drives one taxi level. Each child of this object is a level, and level n is child n-1; a level's
 * child 1 holds the pickup points and its child 2 the drop-off points, matched by the index
 * currentPoint. Reaching a pickup plays a cut scene, and boarding shows the matching drop-off and
 * starts the timer, fuel, danger or damage bars for the level kind. Each drop-off moves on to the
 * next customer until numOfCustomer have been delivered, and TimeOver turns end reports into
 * success or fail screens.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {

	int currentLevel = 1;
	int currentPoint = 0;
	GameObject currentLevelGO;
	GameObject levelPickingPoints;
	GameObject levelDropingPoints;
	LevelModel currentLevelModel;
	PointModel currentPointModel;
	/// <summary>
	/// customerReached marks a won level so TimeOver ignores later reports; timeOver makes
	/// customerReachedDestination ignore later drop-offs. A video reward clears both.
	/// </summary>
	bool customerReached;
	bool timeOver;
	string customerTypeForAnim = "";
	
	void Start() 
	{
		currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
		
		LevelDelegates.Instance.TimerOver += TimeOver;
		
		LevelDelegates.Instance.SetTheLevel += InitLevel;
		LevelDelegates.Instance.ReachedCustomer += userReachedCustomer;
		LevelDelegates.Instance.ReachedDestination += customerReachedDestination;
		LevelDelegates.Instance.CustomerInTaxi += customerInTaxi;
		
		LevelDelegates.Instance.LevelRestartedAfterVideo += LevelRestartedAfterVideo;
	}
	
	void Update() 
	{
	
	}
	
	
	
	public void InitLevel()
	{
		// Level 1 maps to child 0, so CurrentLevel must lie between 1 and childCount.
		currentLevelGO = this.gameObject.transform.GetChild(currentLevel - 1).gameObject;
		
		for(int i = 0; i < this.gameObject.transform.childCount; i++)
		{
			this.gameObject.transform.GetChild(i).gameObject.SetActive(false);
		}
		
		currentLevelGO.SetActive(true);
		
		levelPickingPoints = currentLevelGO.transform.GetChild(1).gameObject;
		
		// Only the pickup at currentPoint is active, which is 0 on a fresh level.
		for(int i = 0; i < levelPickingPoints.transform.childCount; i++)
		{
			if(i == currentPoint)
			{
				levelPickingPoints.transform.GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				levelPickingPoints.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		
		levelDropingPoints = currentLevelGO.transform.GetChild(2).gameObject;
		
		levelPickingPoints.SetActive(true);
		levelDropingPoints.SetActive(false);
		
		currentLevelModel = currentLevelGO.GetComponent<LevelModel>();
		
		// GameManagerController keeps this object for the objective text.
		LevelDelegates.Instance.LevelHasSet(currentLevelGO);
	}
	
	public void userReachedCustomer()
	{
		currentPointModel = levelPickingPoints.transform.GetChild(currentPoint).gameObject.GetComponent<PointModel>();
		
		levelPickingPoints.SetActive(false);
		
		if(currentLevelModel.isCustomer == true)
		{
			// Random.Range with ints leaves out the top value, so number is 1, 2 or 3, each
			// equally likely.
			int number = Random.Range(1, 4);
			
			if(number == 1)
			{
				customerTypeForAnim = "boy";
			}
			else if(number == 2)
			{
				customerTypeForAnim = "girl";
			}
			else
			{
				customerTypeForAnim = "lady";
			}
		}
		else if(currentLevelModel.isSpy)
		{
			customerTypeForAnim = "spy";
		}
		else if(currentLevelModel.isCriminal)
		{
			customerTypeForAnim = "criminal";
		}
		else if(currentLevelModel.isCop)
		{
			customerTypeForAnim = "cop";
		}
		
		// The type tells the cut scene which passenger to show; if no level flag is set, it keeps
		// the value from the last pickup.
		VehicleDelegates.Instance.PlayCutScene(customerTypeForAnim, true);
	}
	
	public void customerInTaxi()
	{
		levelDropingPoints.SetActive(true);
		
		for(int i = 0; i < levelDropingPoints.transform.childCount; i++)
		{
			// The drop-off uses the same index as the pickup, so each customer has a matching pair
			// of points.
			if(i == currentPoint)
			{
				levelDropingPoints.transform.GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				levelDropingPoints.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		
		if(currentLevelModel.isCustomer == true)
		{
			// Hurried customers get a countdown; the others get a fuel bar lasting the same number
			// of seconds.
			if(currentPointModel.inHurry)
			{
				SoundDelegate.Instance.InHurrySound();
				GameDelegates.Instance.ShowTimer(currentPointModel.numSec);
				GameDelegates.Instance.InitTimer();
			}
			else
			{
				GameDelegates.Instance.ShowFuelBar(currentPointModel.numSec);
				GameDelegates.Instance.InitFuelBar();
			}
		}
		else if(currentLevelModel.isSpy)
		{
			SoundDelegate.Instance.KeepQuiteSound();
			GameDelegates.Instance.ShowDangerBar();
			// The warning starts hidden; on spy and criminal levels, lasting until the timer ends
			// counts as success in TimeOver.
			GameDelegates.Instance.InitDangerBar(false);
			
			GameDelegates.Instance.ShowTimer(currentPointModel.numSec);
			GameDelegates.Instance.InitTimer();
			
			SoundDelegate.Instance.GamePlayNormalSound(false);
			SoundDelegate.Instance.GamePlayCriminalChaseSound(true);
			Invoke("Through", currentPointModel.numSec);
			
		}
		else if(currentLevelModel.isCriminal)
		{
			SoundDelegate.Instance.GoGoSound();
			GameDelegates.Instance.ShowDangerBar();
			GameDelegates.Instance.InitDangerBar(false);
			
			GameDelegates.Instance.ShowTimer(currentPointModel.numSec);
			GameDelegates.Instance.InitTimer();
			
			GameDelegates.Instance.ShowDamageBar();
			GameDelegates.Instance.InitDamageBar();
			
			SoundDelegate.Instance.GamePlayNormalSound(false);
			SoundDelegate.Instance.GamePlayPoliceChaseSound(true);
			Invoke("Through", currentPointModel.numSec);
			
		}
		else if(currentLevelModel.isCop)
		{
			// On cop levels, the timer running out means the target escaped.
			SoundDelegate.Instance.CatchCarSound();
			GameDelegates.Instance.ShowDamageBar();
			GameDelegates.Instance.InitDamageBar();
			
			GameDelegates.Instance.ShowTimer(currentPointModel.numSec);
			GameDelegates.Instance.InitTimer();
			
			SoundDelegate.Instance.GamePlayNormalSound(false);
			SoundDelegate.Instance.GamePlayCriminalChaseSound(true);
		}
		
		VehicleDelegates.Instance.InitiateOtherVehicle();
	}
	
	public void customerReachedDestination()
	{
		// Drop-offs that come after a failure are ignored until a video reward clears timeOver.
		if(timeOver == true)
		{
			return;
		}
		
		currentPoint++;
		
		// With numOfCustomer 3, the drop-offs at points 0 and 1 lead to the next pickup, and the
		// third makes currentPoint 3, ending the level with 100 coins.
		if(currentPoint == currentLevelModel.numOfCustomer)
		{
			levelDropingPoints.SetActive(false);
			GameDelegates.Instance.ShowLevelSuccessDialog();
			GameDelegates.Instance.ManageCoinBar(100);
			customerReached = true;
			GameDelegates.Instance.StopTimerAnim();
		}
		else
		{
			// Before the last customer, the drop-offs hide and the pickup for currentPoint shows.
			levelDropingPoints.SetActive(false);
			levelPickingPoints.SetActive(true);
			for(int i = 0; i < levelPickingPoints.transform.childCount; i++)
			{
				levelPickingPoints.transform.GetChild(i).gameObject.SetActive(i == currentPoint);
			}
		}
	}
	
	public void Through()
	{
	
	}
	
	public void TimeOver(string timeType)
	{
		// Once the level is won, later end reports are ignored.
		if(customerReached == true)
		{
			return;
		}
		
		timeOver = true;
		
		if(timeType == "lost")
		{
			GameDelegates.Instance.ShowCriminalLostScreen();
		}
		else if(timeType == "busted")
		{
			GameDelegates.Instance.ShowBustedScreen();
		}
		else if(timeType == "criminal")
		{
			// A criminal report fails only spy levels; on other levels it just sets timeOver and
			// hides the points.
			if(currentLevelModel.isSpy == true)
			{
				GameDelegates.Instance.ShowCriminalEscapedScreen();
			}
		}
		else if(timeType == "time_over")
		{
			if(currentLevelModel.isSpy == true)
			{
				// On spy and criminal levels, outlasting the timer is the goal, so it counts as
				// success.
				GameDelegates.Instance.ShowLevelSuccessDialog();
				GameDelegates.Instance.ManageCoinBar(100);
				customerReached = true;
				GameDelegates.Instance.StopTimerAnim();
			}
			else if(currentLevelModel.isCop == true)
			{
				GameDelegates.Instance.ShowCriminalEscapedScreen();
			}
			else if(currentLevelModel.isCriminal == true)
			{
				GameDelegates.Instance.ShowLevelSuccessDialog();
				GameDelegates.Instance.ManageCoinBar(100);
				customerReached = true;
				GameDelegates.Instance.StopTimerAnim();
			}
			else
			{
				// Customer levels return here, as the fuel case does below, before the points are
				// hidden, so after a video reward the same point stays shown.
				GameDelegates.Instance.ShowTimeOverScreen();
				return;
			}
		}
		else if(timeType == "fuel")
		{
			GameDelegates.Instance.ShowFuelEndedScreen();
			return;
		}
		else if(timeType == "caught")
		{
			GameDelegates.Instance.ShowLevelSuccessDialog();
			GameDelegates.Instance.ManageCoinBar(100);
			customerReached = true;
			GameDelegates.Instance.StopTimerAnim();
		}
		
		
		// Every other ending hides all pickups and drop-offs.
		levelPickingPoints.SetActive(false);
		levelDropingPoints.SetActive(false);
	
	}
	
	public void LevelRestartedAfterVideo()
	{
		// currentPoint is kept, so play continues with the same customer.
		timeOver = false;
		customerReached = false;
	}
}
