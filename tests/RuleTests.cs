// The rules the jobs rest on: how each level type ends, the hit limits, the caps at 20, the timer.
using UnityEngine;
using Xunit;

/// <summary>
/// Drives game scenes through scripted waits and trigger messages, then checks the rules through
/// what is shown, the coin text and saved PlayerPrefs. Each test starts a level with Play and may
/// send more steps with Do before asserting, so the order of steps sets when each event lands.
/// </summary>
public class RuleTests : SceneTest
{
	const string Hit = "send Taxi_1(Clone) OnTriggerEnter PoliceCar(Clone)";
	const string CopHit = "send Taxi_1(Clone) OnTriggerEnter TargetCar(Clone)";

	[Theory]
	[InlineData(3, true)]
	[InlineData(4, true)]
	[InlineData(5, false)]
	public void TimeOverIsASuccessOnSpyAndCriminalLevelsAndAnEscapeOnCopLevels(int level, bool success)
	{
		// The last wait runs just past 20 seconds after boarding, so the outcome comes from time
		// running out rather than from a hit or drop.
		Play(level, "wait 1", Board, "wait 3", "wait 20.1");
		Assert.Equal(success, Shown("levelCompleteDialog"));
		// A success adds 100 coins, so the text goes from 1 to 101; a failure leaves 1.
		Assert.Equal(success ? "101" : "1", TextOf("Coins"));
		Assert.Equal(!success, Shown("levelFailDialog"));
		Assert.False(Shown("timeOverScreen") || Shown("ExtraTimeOffer") || Shown("FullTankOffer"));
	}

	[Fact]
	public void TaxiStrengthSetsTheHitsThatBust()
	{
		// With strength 2, the first hit leaves the level running and the second shows the fail
		// dialog.
		PlayerPrefs.SetInt("Taxi1Strength", 2);
		Play(4, "wait 1", Board, "wait 3.1", Hit);
		Assert.False(Shown("levelFailDialog"));
		Do(Hit);
		Assert.True(Shown("levelFailDialog"));
	}

	[Fact]
	public void CopLevelCatchesTheCriminalOnTheFifthHitWhateverTheStrength()
	{
		PlayerPrefs.SetInt("Taxi1Strength", 2);
		// Four hits end nothing even at strength 2; only the fifth completes the level.
		Play(5, "wait 1", Board, "wait 3.1", CopHit, CopHit, CopHit, CopHit);
		Assert.False(Shown("levelCompleteDialog") || Shown("levelFailDialog"));
		Do(CopHit);
		Assert.True(Shown("levelCompleteDialog"));
		Assert.Equal("101", TextOf("Coins"));
	}

	[Fact]
	public void NextLevelAndUnlockStopAtLevel20()
	{
		// Finishing level 20 keeps LevelUnlocked at 20 and NextLevel reloads level 20.
		Play(20, "wait 1", Board, "wait 3.1", Drop);
		Assert.Equal(20, PlayerPrefs.GetInt("LevelUnlocked", 0));
		Do("send Canvas NextLevel", "wait 4.7");
		Assert.Equal(20, PlayerPrefs.GetInt("CurrentLevel", 0));
		Assert.True(Shown("Level 20"));
	}

	[Fact]
	public void MoreThanThreeDangerZoneEntriesLetTheSpyEscapeOnExit()
	{
		Play(3, "wait 1", Board, "wait 3.1");
		// The fail dialog stays hidden through three entry and exit pairs and appears after the
		// fourth exit.
		for (int entry = 1; entry <= 4; entry++)
		{
			Assert.False(Shown("levelFailDialog"));
			Do("send DangerZone OnTriggerEnter TargetCar(Clone)", "send DangerZone OnTriggerExit TargetCar(Clone)");
		}
		Assert.True(Shown("levelFailDialog"));
	}

	[Fact]
	public void ZeroTimerEndsAtOnce()
	{
		Play(2, "wait 1");
		// The timer is zeroed before boarding, so time is over as soon as the ride starts.
		Find("Pickup").GetComponent<PointModel>().numSec = 0f;
		Do(Board, "wait 3.1");
		Assert.True(Shown("timeOverScreen"));
	}

	[Fact]
	public void AfterASuccessLateEventsAreIgnored()
	{
		Play(3, "wait 1", Board, "wait 3", "wait 20.1", "send DangerZone OnTriggerEnter TargetCar(Clone)", "wait 5.1");
		Assert.True(Shown("levelCompleteDialog"));
		Assert.False(Shown("levelFailDialog"));
	}

	[Fact]
	public void AfterAFailureTheDropOffIsIgnored()
	{
		// Level 2's time has run out by 90.1 seconds, so the later drop-off neither completes the
		// level nor pays coins.
		Play(2, "wait 1", Board, "wait 3", "wait 90.1", Drop);
		Assert.True(Shown("timeOverScreen"));
		Assert.False(Shown("levelCompleteDialog"));
		Assert.Equal("1", TextOf("Coins"));
	}
}
