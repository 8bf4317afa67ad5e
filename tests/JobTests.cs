// One short test a job of shared/DESIGN.md, each through the example's scene, driven by its commands.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from empty PlayerPrefs and normal time, with the printed lines kept.</summary>
public abstract class SceneTest
{
	/// <summary>
	/// The host turns Taxi_1(Clone) into that object and the engine passes its Collider to the
	/// trigger; its tag MyCar makes it the customer being reached.
	/// </summary>
	protected const string Board = "send Pickup OnTriggerEnter Taxi_1(Clone)";
	protected const string Drop = "send Drop OnTriggerEnter Taxi_1(Clone)";
	/// <summary>
	/// Holds all console output since the constructor, so Play and Do return everything printed in
	/// the test so far, not only the last commands.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// xUnit makes a new instance per test, so this reset runs before each one; pausing and failing
	/// leave timeScale at 0.001.
	/// </summary>
	protected SceneTest()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1f;
	}

	/// <summary>Starts the level with taxi 1, runs the commands and returns what was printed.</summary>
	protected string Play(int level, params string[] commands)
	{
		// Start clears the old scene and rebuilds it, so Play can begin a fresh run partway
		// through a test.
		Program.Start(level, 1);
		return Do(commands);
	}

	protected string Do(params string[] commands)
	{
		foreach (string command in commands)
			Program.Do(command);
		return output.ToString();
	}

	/// <summary>
	/// GameObject.Find sees only objects active in the hierarchy, so Shown means active; inactive
	/// objects need EngineHost.Named.
	/// </summary>
	protected static GameObject Find(string name) => GameObject.Find(name);
	protected static bool Shown(string name) => Find(name) != null;
	protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
	protected static float Fill(string name) => Find(name).GetComponent<Image>().fillAmount;
	protected static bool Playing(string sound) => Find(sound).GetComponent<AudioSource>().isPlaying;

	/// <summary>The guide arrow (the taxi's child DD) faces that object.</summary>
	protected static void AssertArrowAimsAt(string name) =>
		Assert.Equal((Find(name).transform.position - Find("DD").transform.position).normalized.ToString(),
			Find("DD").transform.rotation.forward.ToString());
}

public class JobTests : SceneTest
{
	[Fact]
	public void LevelStartsWithTheSavedTaxiAtTheSpawnAndShowsTheObjective()
	{
		Program.Start(2, 3);
		string printed = Do("wait 1.9");
		Assert.Contains("Level Started No. - 2", printed);
		Assert.True(Shown("Level 2") && Shown("Pickup"));
		Assert.Equal(Find("Spawn").transform.position.ToString(), Find("Taxi_3(Clone)").transform.position.ToString());
		// At 1.9 s neither the objective dialog nor the normal music is on; 0.2 s later both are.
		Assert.False(Shown("objectiveDialog") || Playing("gamePlaySound_Normal"));

		Do("wait 0.2");
		Assert.True(Playing("gamePlaySound_Normal"));
		Assert.Equal(Find("Level 2").GetComponent<LevelModel>().levelText, TextOf("ObjectiveText"));

		Do("send Canvas HideObjectiveDialog");
		Assert.False(Shown("objectiveDialog"));
		Assert.True(Shown("gameControls"));
	}

	[Fact]
	public void PickupPlaysTheCutSceneThenTheCustomerBoards()
	{
		// Level 4 is the criminal type (3 % 5 = 3): its cut scene plays while the taxi is frozen
		// and both points are hidden.
		Play(4, "wait 1", Board, "wait 1");
		Assert.True(Shown("CriminalCutScene(Clone)"));
		Assert.True(Find("Taxi_1(Clone)").GetComponent<Rigidbody>().isKinematic);
		Assert.False(Shown("Pickup") || Shown("Drop"));

		Do("wait 2.1");
		Assert.False(Shown("CriminalCutScene(Clone)") || Find("Taxi_1(Clone)").GetComponent<Rigidbody>().isKinematic);
		Assert.True(Shown("Drop") && Shown("timer") && Shown("dangerBar") && Shown("damageBar"));
		AssertArrowAimsAt("Drop");
		Assert.True(Playing("goGoGo") && Playing("gamePlaySound_PoliceChase"));
		Assert.False(Playing("gamePlaySound_Normal"));
		// The prefab stays inactive; Named finds it where GameObject.Find would not.
		Assert.False(EngineHost.Named("PoliceCar").activeSelf);
		RCC_AICarController police = Find("PoliceCar(Clone)").GetComponent<RCC_AICarController>();
		Assert.Equal(Find("OtherSpawn").transform.position.ToString(), police.transform.position.ToString());
		Assert.True(police.isTarget);
		Assert.Same(Find("Taxi_1(Clone)"), police.carTarget);
	}

	[Fact]
	public void DropOffCompletesTheLevel()
	{
		string printed = Play(1, "wait 1", Board, "wait 3.1", Drop);
		Assert.True(Shown("levelCompleteDialog"));
		// Coins start at 1, so 101 means 100 earned for the drop-off.
		Assert.Equal("101", TextOf("Coins"));
		Assert.Equal(2, PlayerPrefs.GetInt("LevelUnlocked", 0));
		Assert.True(Playing("levelCompleteSound"));
		Assert.False(Playing("gamePlaySound_Normal"));
		Assert.Contains("Ad: interstitial shown", printed);
		float fuel = Fill("FuelFill");
		Do("wait 2");
		Assert.Equal(fuel, Fill("FuelFill"));

		// LevelUnlocked is not lowered: a saved 5 stays after finishing level 1.
		PlayerPrefs.SetInt("LevelUnlocked", 5);
		Play(1, "wait 1", Board, "wait 3.1", Drop);
		Assert.Equal(5, PlayerPrefs.GetInt("LevelUnlocked", 0));
	}

	[Fact]
	public void OnATwoCustomerLevelTheFirstDropOffShowsTheNextPickup()
	{
		Program.Start(1, 1);
		Find("Level 1").GetComponent<LevelModel>().numOfCustomer = 2;
		// The copies go under Pickups and Drops so the child-1 rule tells them apart as it does
		// the originals; Drops is inactive, so Named is needed to reach it.
		GameObject.Instantiate(Find("Pickup")).transform.parent = Find("Pickups").transform;
		GameObject.Instantiate(EngineHost.Named("Drop")).transform.parent = EngineHost.Named("Drops").transform;
		Do("wait 1", Board, "wait 3.1", Drop);
		Assert.False(Shown("Drop") || Shown("levelCompleteDialog"));
		Assert.True(Shown("Pickup(Clone)"));

		Do("send Pickup(Clone) OnTriggerEnter Taxi_1(Clone)", "wait 3.1", "send Drop(Clone) OnTriggerEnter Taxi_1(Clone)");
		Assert.True(Shown("levelCompleteDialog"));
	}

	[Fact]
	public void TimerCountsDownAndTimeOverOffersExtraTime()
	{
		// Level 2 gives 90 s; 1:24 means 84 whole seconds are left, the fraction being cut.
		Play(2, "wait 1", Board, "wait 3", "wait 5.5");
		Assert.True(Playing("inHurry"));
		Assert.Equal("1:24", TextOf("TimerText"));

		Do("wait 84.6");
		Assert.Equal("0:00", TextOf("TimerText"));
		Assert.True(Shown("timeOverScreen"));
		Assert.False(Shown("levelFailDialog"));

		// About 2 s after the time-over screen the fail dialog follows with only the extra-time
		// offer, and time slowed to 0.001.
		Do("wait 2.1");
		Assert.False(Shown("timeOverScreen"));
		Assert.True(Shown("levelFailDialog") && Shown("ExtraTimeOffer") && Playing("levelFailSound"));
		Assert.False(Shown("FullTankOffer"));
		Assert.Equal(0.001f, Time.timeScale);
	}

	[Fact]
	public void FuelDrainsAndAnEmptyTankOffersAFullTank()
	{
		Play(1, "wait 1", Board, "wait 3", "wait 10");
		// With 20 s of fuel, 10 s of driving leaves about half; the range allows a few frames
		// either way.
		Assert.InRange(Fill("FuelFill"), 0.45f, 0.55f);

		Do("wait 10.1");
		Assert.Equal(0f, Fill("FuelFill"));
		Assert.True(Shown("fuelEndedScreen"));

		Do("wait 2.1");
		Assert.True(Shown("levelFailDialog") && Shown("FullTankOffer"));
		Assert.False(Shown("ExtraTimeOffer"));
	}

	[Theory]
	[InlineData(1, "wait 20.5", "WatchVideoForFuel", "fuelBar", "Video Reward For Extra Fuel - 1")]
	[InlineData(2, "wait 90.5", "WatchVideoForTime", "timer", "Video Reward For Extra Time - 2")]
	public void WatchedRewardedVideoResumesTheRunWith15Seconds(int level, string failAfter, string offer, string bar, string logged)
	{
		// failAfter is 20 s or 90 s plus 0.5 s, so the run has just ended; the offer starts the
		// rewarded video and the watched command completes it.
		Play(level, "wait 1", Board, "wait 3", failAfter, "wait 2.1", "send Canvas " + offer);
		Assert.True(Shown("levelFailDialog"));

		string printed = Do("watched");
		Assert.Contains(logged, printed);
		Assert.False(Shown("levelFailDialog"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown(bar));

		// The resumed run lasts 15 s: still on at 14.9 s, ended by 15.2 s.
		Do("wait 14.9");
		Assert.False(Shown("levelFailDialog") || Shown("timeOverScreen") || Shown("fuelEndedScreen"));
		Do("wait 0.3");
		Assert.True(Shown("timeOverScreen") || Shown("fuelEndedScreen"));
	}

	[Fact]
	public void FifthHitBustsThePlayer()
	{
		string hit = "send Taxi_1(Clone) OnTriggerEnter PoliceCar(Clone)";
		Play(4, "wait 1", Board, "wait 3.1", hit, hit, hit, hit);
		// Four hits leave about 0.2 of the damage bar, 0.2 lost per hit; the fifth busts the
		// player.
		Assert.InRange(Fill("DamageFill"), 0.19f, 0.21f);
		Assert.False(Shown("levelFailDialog"));

		Do(hit);
		Assert.True(Shown("levelFailDialog"));
		Assert.False(Shown("FullTankOffer") || Shown("ExtraTimeOffer") || Shown("Drop"));
	}

	[Fact]
	public void DangerZoneWarnsAndFiveSecondsInsideLetsTheSpyEscape()
	{
		// Level 3 is the spy type; the target car entering the danger zone brings the warning and
		// the quiet and chase sounds.
		Play(3, "wait 1", Board, "wait 3.1", "send DangerZone OnTriggerEnter TargetCar(Clone)");
		Assert.True(Playing("keepQuite") && Playing("gamePlaySound_CriminalChase"));
		Assert.True(Shown("DangerWarning"));
		Do("send DangerZone OnTriggerExit TargetCar(Clone)");
		Assert.False(Shown("DangerWarning"));

		// Staying inside ends the level after 5 s: no fail at 4.9 s, fail by 5.1 s.
		Do("send DangerZone OnTriggerEnter TargetCar(Clone)", "wait 4.9");
		Assert.False(Shown("levelFailDialog"));
		Do("wait 0.2");
		Assert.True(Shown("levelFailDialog"));
		Assert.False(Shown("FullTankOffer") || Shown("ExtraTimeOffer"));
	}

	[Fact]
	public void ChasedCarOutOfSightThreeSecondsIsLost()
	{
		// Level 5 is the cop type; returning to sight after 2.9 s resets the count, while 3.1 s
		// out of sight loses the car.
		Play(5, "wait 1", Board, "wait 3.1", "send SightZone OnTriggerExit TargetCar(Clone)", "wait 2.9",
			"send SightZone OnTriggerEnter TargetCar(Clone)", "wait 1");
		Assert.False(Shown("levelFailDialog"));

		Do("send SightZone OnTriggerExit TargetCar(Clone)", "wait 3.1");
		Assert.True(Shown("levelFailDialog"));
	}

	[Fact]
	public void WaitingCustomerShowsWhenAColliderEntersAndHidesUnlessTheTaxiLeaves()
	{
		// Before boarding, a collider entering shows the customer; DangerZone's tag is not MyCar,
		// so it is no pickup.
		Play(1, "wait 1", "send Pickup OnTriggerEnter DangerZone");
		Assert.True(Shown("Customer"));
		Do("send Pickup OnTriggerExit DangerZone");
		Assert.True(Shown("Customer"));
		// PoliceCar here is the inactive prefab, found by Named; its leaving hides the customer.
		Do("send Pickup OnTriggerExit PoliceCar");
		Assert.False(Shown("Customer"));
	}

	[Fact]
	public void GuideArrowAimsAtThePickupAndHidesWhileTheDotIsSeen()
	{
		Play(1, "wait 1");
		AssertArrowAimsAt("Pickup");

		// While the drop's Dot is seen the arrow hides; out of view it shows again.
		Do(Board, "wait 3.1", "send Dot OnBecameVisible");
		Assert.False(Shown("DD"));
		Do("send Dot OnBecameInvisible");
		Assert.True(Shown("DD"));
	}

	[Fact]
	public void MinimapFollowsTheTaxiWithinItsBoundsAndATouchShowsTheFullMap()
	{
		Play(1, "wait 1");
		Camera map = Find("MapCamera").GetComponent<Camera>();
		Assert.Equal("(27, 350, -152)", map.transform.position.ToString());
		Assert.Equal(150f, map.orthographicSize);

		Find("Taxi_1(Clone)").transform.position = new Vector3(-100f, 2f, 50f);
		Do("wait 0.1");
		// Inside the bounds the camera keeps the taxi's x and z and sits 350 above it: 2 + 350 =
		// 352.
		Assert.Equal("(-100, 352, 50)", map.transform.position.ToString());

		Do("send MapCamera MapTouchStart true", "wait 0.1");
		Assert.Equal("(-409, 1017, -40.4)", map.transform.position.ToString());
		Assert.Equal("(0, 0, 1, 1)", map.rect.ToString());
		Assert.Equal(930f, map.orthographicSize);
	}

	[Fact]
	public void PauseSlowsTimeAndShowsAnAdAndResumeRestores()
	{
		string printed = Play(1, "wait 1", "send Canvas ShowPauseDialog");
		Assert.Equal(0.001f, Time.timeScale);
		Assert.True(Shown("pauseDialog"));
		Assert.Contains("Ad: interstitial shown, scene 3", printed);

		Do("send Canvas ResumeGame");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("pauseDialog"));
	}

	[Theory]
	[InlineData("NextLevel", 1, 5)]
	[InlineData("RestartLevel", 1, 4)]
	[InlineData("GotoMainMenu", 0, 4)]
	public void LoadingScreenFlashesThenSwitchesTheScene(string button, int scene, int level)
	{
		// wait 0.1 lets the loading screen appear; its two pictures swap within the next 0.2 s.
		Play(4, "wait 1", "send Canvas " + button, "wait 0.1");
		Assert.True(Shown("loadingScreenDialog"));
		bool firstPicture = Find("LoadingPic1").GetComponent<Image>().enabled;
		Do("wait 0.2");
		Assert.NotEqual(firstPicture, Find("LoadingPic1").GetComponent<Image>().enabled);

		// About 4.4 s after the button the scene still holds level 4; it switches within 0.2 s
		// more.
		Do("wait 4.1");
		Assert.True(Shown("Level 4"));
		Do("wait 0.2");
		Assert.Equal(scene, EngineHost.loadedScene);
		Assert.Equal(level, PlayerPrefs.GetInt("CurrentLevel", 0));
		// Scene 0 has no registered builder, so after GotoMainMenu no level exists and
		// CurrentLevel keeps 4.
		Assert.Equal(scene == 1, Shown("Level " + level));
		Assert.False(Shown("loadingScreenDialog"));
	}

	[Fact]
	public void RateUsShowsOnEveryThirdStartUntilNever()
	{
		// A saved count of 2 shows the dialog on this start; the next start does not, and a saved
		// 5 shows it again.
		PlayerPrefs.SetInt("RateCount", 2);
		Play(1, "wait 0.1");
		Assert.True(Shown("rateUsDialog"));
		Do("send Canvas RemindMeLaterClicked");
		Assert.False(Shown("rateUsDialog"));

		Play(1, "wait 0.1");
		Assert.False(Shown("rateUsDialog"));
		PlayerPrefs.SetInt("RateCount", 5);
		string printed = Play(1, "wait 0.1", "send Canvas RateUsClicked");
		Assert.Contains("Opening " + ConsoliAds.Instance.RateUsURL(), printed);
		Assert.False(Shown("rateUsDialog"));

		// After never, a saved 8 neither shows the dialog nor changes the count.
		Do("send Canvas RateNeverClicked");
		PlayerPrefs.SetInt("RateCount", 8);
		Play(1, "wait 0.1");
		Assert.False(Shown("rateUsDialog"));
		Assert.Equal(8, PlayerPrefs.GetInt("RateCount", 0));
	}

	[Fact]
	public void ChangeCameraAndBackMirror()
	{
		Play(1, "wait 1", "send Canvas ChangeCamera");
		Assert.Equal(1, Find("RCC Camera").GetComponent<RCC_Camera>().cameraMode);

		// The Canvas mirror frame and the taxi copy's BackCamera are switched on and off together.
		Do("send VehicleManager MakeBackCameraVisible true");
		Assert.True(Shown("BackMirrorFrame") && Shown("BackCamera"));
		Do("send VehicleManager MakeBackCameraVisible false");
		Assert.False(Shown("BackMirrorFrame") || Shown("BackCamera"));
	}

	[Fact]
	public void CoinBarShowsTheSavedCoins()
	{
		Play(1, "wait 0.1");
		// With nothing saved the bar shows 1.
		Assert.Equal("1", TextOf("Coins"));
		PlayerPrefs.SetInt("MyCoins", 250);
		Play(1, "wait 0.1");
		Assert.Equal("250", TextOf("Coins"));
	}
}
