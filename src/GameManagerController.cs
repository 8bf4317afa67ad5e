/*
 * Sets up a level scene. It reads the saved level and vehicle, asks the level controller through
 * SetTheLevel to build the level, and stores the level and vehicle objects it reports back. Two
 * seconds later it starts the music and shows the level's objective text. Logged events get the
 * level number added, e.g. "Level Fail - 4".
 */
using UnityEngine;

public class GameManagerController : MonoBehaviour {

	int currentVehicle, currentLevel;
	GameObject currentLevelGO, currentVehicleGO;
	
	void Start ()
	{
		ConsoliAds.Instance.HideBanner();
		
		currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
		currentVehicle = PlayerPrefs.GetInt("CurrentTaxi", 1);
		
		EventLog("Level Started No.");
		
		LevelDelegates.Instance.LevelHasSet += LevelSet;
		VehicleDelegates.Instance.VehicleHasSet += VehicleSet;
		
		Invoke("LoadingComplete", 2f);
		
		GameDelegates.Instance.LogTheEvent += EventLog;
		
		init();
	}
	
	void Update() 
	{
	
	}
	
	
	public void init()
	{
		LevelDelegates.Instance.SetTheLevel();
	}
	
	public void LevelSet(GameObject levelGO)
	{
		currentLevelGO = levelGO;
	}
	
	public void VehicleSet(GameObject vehicleGO)
	{
		currentVehicleGO = vehicleGO;
	}
	
	
	public void EventLog(string txt)
	{
		ConsoliAds.Instance.LogScreen(txt + " - " + currentLevel);
	}
	
	public void LoadingComplete()
	{
		SoundDelegate.Instance.GamePlayNormalSound(true);
		GameDelegates.Instance.ShowObjectiveDialog(currentLevelGO.GetComponent<LevelModel>().levelText);
	}
}
