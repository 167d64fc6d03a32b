/*
 * Checks game rules below the menu: how saved bests are merged and reloaded, mission targets, the
 * end-of-game timer, the clock and point count-up on the result screen, the Timer component and
 * the barrel's hit count. Most tests reach a running mission through Play.Level, then set
 * GameConstants fields directly to pick a case.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void SaveStatsKeepsEachStatsBestWithMinutesAndSecondsApart()
	{
		Play.Start(prefs: "shotsFired 100,minutes 1,seconds 50");
		// ResetHealth loads the saved bests, so the fields are set after it; each stat keeps the
		// larger of saved and new, with minutes and seconds compared apart, so 2:05 against 1:50
		// saves 2 minutes but keeps 50 seconds.
		GameConstants.ResetHealth();
		GameConstants.shotsFired = 80;
		GameConstants.shotsHit = 30;
		GameConstants.survival_minutes = 2;
		GameConstants.survival_seconds = 5;
		GameConstants.SaveStats();
		Assert.Equal(100, PlayerPrefs.GetInt("shotsFired"));
		Assert.Equal(30, PlayerPrefs.GetInt("shotsHit"));
		Assert.Equal(2, PlayerPrefs.GetInt("minutes"));
		Assert.Equal(50, PlayerPrefs.GetInt("seconds"));
	}

	[Fact]
	public void ResetHealthStartsFromTheSavedBestsAndResetKeepsThem()
	{
		Play.Start(prefs: "shotsFired 12,zombie_kills 4");
		GameConstants.health = 3;
		GameConstants.ResetHealth();
		Assert.Equal(9, GameConstants.health);
		Assert.Equal(12, GameConstants.shotsFired);
		GameConstants.totalKills = 5;
		// Reset clears the round's kills but leaves the saved zombie_kills best.
		GameConstants.Reset();
		Assert.Equal(0, GameConstants.totalKills);
		Assert.Equal(4, GameConstants.zombie_kills);
	}

	[Fact]
	public void SavedPrefsAreReadBackAtTheNextStart()
	{
		string file = Play.Start(prefs: "rateus 1");
		Play.Do("click button_likeit");
		Host.Start(file, false);
		Assert.False(Play.Active("RatingDialog"));
	}

	[Fact]
	public void MissionTargetComesFromTheLevelAndMissionAndLevelFourHasNone()
	{
		FPS fps = Play.Level();
		GameConstants.levelNo = 2;
		GameConstants.missionNo = 3;
		Assert.Equal(40, fps.GetCurrentMissionStats());
		GameConstants.levelNo = 4;
		// Level 4 has no mission targets, so the lookup throws.
		Assert.Throws<System.NullReferenceException>(() => fps.GetCurrentMissionStats());
	}

	[Fact]
	public void TheEndTimerBuildsTheResultScreenOnce()
	{
		Play.Level();
		Play.ShootACivilian();
		Play.Do("wait 4");
		Assert.Single(Engine.recorded, r => r.EndsWith("interstitial") && !r.StartsWith("AdMob"));
	}

	[Fact]
	public void ClockPadsMinutesAndSecondsAndTheWinAddsTheSurvivalTimeWithSecondsCarried()
	{
		FPS fps = Play.Level(prefs: "minutes 1,seconds 58");
		foreach (GameObject area in GameObject.FindGameObjectsWithTag("Area"))
			area.GetComponent<Area>().Pause();
		Play.Do("wait 65");
		Assert.Equal("01:05", Play.Text("ScoreTimeText"));
		// The win adds 1:05 to the saved 1:58: 58 + 5 = 63 seconds carries one minute, giving 1 +
		// 1 + 1 = 3 minutes and 3 seconds.
		fps.GameOverWithSuccess(true);
		Assert.Equal(3, GameConstants.survival_minutes);
		Assert.Equal(3, GameConstants.survival_seconds);
	}

	[Theory]
	[InlineData(90, "10")]
	[InlineData(150, "15")]
	[InlineData(250, "30")]
	[InlineData(500, "40")]
	[InlineData(1500, "60")]
	public void PointsCountUpInStepsSetByTheirTotal(int points, string firstStep)
	{
		FPS fps = Play.Level(prefs: "points " + points);
		// isGameOver is set first, and a single frame shows the first count-up step; a total of
		// 250, for example, starts at 30.
		GameConstants.isGameOver = true;
		fps.GameOver();
		Engine.Frame();
		Assert.Equal(firstStep, Play.Text("text_points"));
	}

	[Fact]
	public void TimerTogglesOnceADurationOfUnpausedTimeAndNeverWhenStopped()
	{
		Play.Start();
		Timer timer = new GameObject("Timer").AddComponent<Timer>();
		timer.SetTimeDuration(2);
		Play.Do("wait 3");
		Assert.False(timer.Toggle());
		// Before StartTimer the timer neither counts nor toggles.
		Assert.Equal(0, timer.GetElapsedTime());
		timer.StartTimer();
		Play.Do("wait 1.1");
		timer.pause();
		Play.Do("wait 3");
		Assert.False(timer.Toggle());
		timer.resume();
		// Paused time is not counted: 1.1 s running plus 3 s paused reads 1 whole second, and one
		// more second reaches the duration of 2, so Toggle is true once and then false.
		Assert.Equal(1, timer.GetElapsedTime());
		Play.Do("wait 1");
		Assert.True(timer.Toggle());
		Assert.False(timer.Toggle());
		timer.Stop();
		Play.Do("wait 3");
		Assert.False(timer.Toggle());
	}

	[Fact]
	public void TheBarrelGivesWayOnTheThirdHitOnly()
	{
		JetF16 barrel = new GameObject("Barrel").AddComponent<JetF16>();
		// Only the third DoDamage call returns true; the fourth is false again.
		Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => barrel.DoDamage()));
	}
}
