/*
 * Drives the game's menus and levels through Play, which takes scripted steps such as click,
 * touch, drag, key and wait, then checks scene objects, texts, the static GameConstants,
 * PlayerPrefs and what Engine recorded or drew. GameConstants, PlayerPrefs, Screen and
 * Engine.recorded are statics shared by every test, so a test that changes Screen puts it back.
 * Screen positions assume the stub's 800 by 480 screen, whose centre is 400, 240.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Counts which of HealthBar1 to HealthBar10 are active; Range(1, 10) yields the ten numbers 1
	/// through 10.
	/// </summary>
	static int Bars() { return Enumerable.Range(1, 10).Count(i => Play.Active("HealthBar" + i)); }

	[Fact]
	public void LevelStartsWithTheChosenWeaponTenHealthBarsAndTheSavedScore()
	{
		// The saved totalKills 7 and points 210 come back as the score texts below.
		Play.Start(prefs: "totalKills 7,points 210");
		Play.Do("click PlayButton", "click HK", "wait 0.1");
		Assert.True(Play.Active("HK"));
		Assert.False(Play.Active("Ak47") || Play.Active("M16") || Play.Active("MK11"));
		Assert.Equal(10, Bars());
		Assert.Equal("7", Play.Text("ScoreKillText"));
		Assert.Equal("210", Play.Text("ScorePointsText"));
		Assert.False(Play.Active("GameOverDialog") || Play.Active("GamePauseDialog") || Play.Active("GameCompleteDialog"));
	}

	[Fact]
	public void BriefingTypesItsLinesMovesTheCameraThenStartsTheGameAndTheClock()
	{
		Play.Start();
		Play.Do("click PlayButton", "click M16", "wait 0.5");
		string typed = Play.Text("ObjectiveText");
		// Substring cuts the first line to the typed length, so the check passes at any point of
		// the typing as long as the typed text is a prefix of that line; typed text longer than
		// the line makes Substring throw.
		Assert.Equal("This city is infected with a deadly virus.\n".Substring(0, typed.Length), typed);
		// One typing sound per typed character: with 12 characters typed the log must hold x12.
		Assert.Contains("sound Sound/typing_single x" + typed.Length + "\n", Play.Show());
		Play.Do("wait 1.5");
		Assert.True(Play.Find("ObjectivesCamera").animation.isPlaying);
		// The camera move alone does not start the game; only the end of the briefing does.
		Assert.False(GameConstants.isGameStarted);
		Play.Briefed("M16");
		Assert.False(Play.Active("ObjectivesCamera") || Play.Active("ObjectiveText"));
		// The clock starts at zero when the briefing ends and reads minutes:seconds, so five
		// seconds of waiting shows 00:05.
		Assert.Equal("00:00", Play.Text("ScoreTimeText"));
		Play.Do("wait 5");
		Assert.Equal("00:05", Play.Text("ScoreTimeText"));
	}

	[Fact]
	public void HelicopterFliesItsPathOnlyOnceTheBriefingEnds()
	{
		Play.Start();
		Play.Do("click PlayButton", "click M16", "wait 3");
		Transform helicopter = Play.Find("Helicopter").transform;
		float z = helicopter.position.z;
		Play.Do("wait 2");
		// The helicopter holds still while the briefing runs: its z after two more seconds is
		// unchanged.
		Assert.Equal(z, helicopter.position.z);
		Play.Briefed("M16");
		Play.Do("wait 2");
		Assert.True(helicopter.position.z > z);
	}

	[Fact]
	public void DraggingAimsWithThePitchClampedAndZoomTogglesTheView()
	{
		Play.Level();
		Transform pivot = Play.Find("Pivot").transform;
		// A 50-pixel drag to the right from the centre turns the yaw by 10 degrees; the last
		// argument compares to one decimal place.
		Play.Do("drag 400 240 450 240");
		Assert.Equal(10, pivot.localEulerAngles.y, 1);
		Play.Do("drag 400 100 400 479");
		// Dragging 379 pixels down pushes the pitch to its limit; 290 is how eulerAngles reports a
		// pitch of -70 degrees, since (-70 + 360) % 360 is 290.
		Assert.Equal(290, pivot.localEulerAngles.x, 1);
		Play.Do("touch 560 45");
		// The same touch toggles zoom: field of view 20 when zoomed, 60 when back.
		Assert.Equal(20, Camera.main.fieldOfView);
		Play.Do("touch 560 45");
		Assert.Equal(60, Camera.main.fieldOfView);
	}

	[Fact]
	public void CrosshairTurnsRedOverALivingZombieAndMarksACivilian()
	{
		FPS fps = Play.Level();
		// A drag with no movement keeps the aim at the centre, where a zombie stands after two
		// seconds.
		Play.Do("wait 2", "drag 400 240 400 240");
		Assert.Same(fps.crosshair2, fps.selectedCrosshair);
		// Turning 45 pixels to the right puts the crosshair over a civilian.
		Play.Do("drag 400 240 445 240", "drag 400 240 400 240");
		Assert.Same(fps.crosshair3, fps.selectedCrosshair);
	}

	[Fact]
	public void HeldFireShootsAtTheFireRateAndMarksTheSurfaceHit()
	{
		FPS fps = Play.Level(weapon: "MK11");
		float fired = GameConstants.shotsFired;
		// Holding fire for 1.5 seconds gives exactly two MK11 shots, so the magazine falls to 8,
		// two below the 10 a reload gives.
		Play.Fire(1.5f);
		Assert.Equal(fired + 2, GameConstants.shotsFired);
		Assert.Equal(8, fps.bulletsPerMagazine);
		// The impact effect is found by its resources path, the name the Resources stub gives the
		// placeholder it loads.
		Assert.NotNull(Play.Find("Models/BulletImpacts/Resources/effects/impactConcrete"));
		Assert.Contains("sound Sound/MK11 x2", Play.Show());
	}

	[Fact]
	public void TheEmptyingShotAndTheReloadButtonReloadUntilTheClipsEvent()
	{
		FPS fps = Play.Level(weapon: "MK11");
		// With one round left, one shot empties the magazine and starts the reload at once.
		fps.bulletsPerMagazine = 1;
		Play.Fire(0.1f);
		Assert.Equal(0, fps.bulletsPerMagazine);
		Assert.Contains("sound Sound/MK11Reloading x1", Play.Show());
		// The refill lands between 1.5 and 2.1 seconds after the emptying shot.
		Play.Do("wait 1.5");
		Assert.Equal(0, fps.bulletsPerMagazine);
		Play.Do("wait 0.6");
		Assert.Equal(10, fps.bulletsPerMagazine);
		fps.bulletsPerMagazine = 4;
		// Touching 725, 150 presses the reload button, which refills a part-full magazine of 4 to
		// 10 within 2.1 seconds.
		Play.Do("touch 725 150", "wait 2.1");
		Assert.Equal(10, fps.bulletsPerMagazine);
	}

	[Fact]
	public void BodyShotsKillAZombieAndTheKillIsShownAndSaved()
	{
		Play.Level(prefs: "totalKills 4,points 100");
		Play.Do("wait 2");
		// Half a second of fire kills the zombie: one kill and 30 points, 100 to 130, shown and
		// saved.
		Play.Fire(0.5f);
		Assert.Equal("5", Play.Text("ScoreKillText"));
		Assert.Equal("130", Play.Text("ScorePointsText"));
		Assert.Equal(5, PlayerPrefs.GetInt("totalKills"));
		Assert.Equal(130, PlayerPrefs.GetInt("points"));
	}

	[Fact]
	public void HeadshotFollowsTheBulletInSlowMotionThenFiringComesBack()
	{
		Play.Level();
		AudioSource rotor = Play.Find("Pivot").audio;
		int headshots = GameConstants.totalHeadshots;
		// Dragging 8 pixels down lowers the aim onto the zombie's head, and touching 700, 60
		// fires.
		Play.Do("wait 2", "drag 400 240 400 248", "touch 700 60");
		Assert.True(Play.Active("BulletCamera"));
		Assert.False(GameConstants.isFireEnabled);
		// In slow motion the rotor sound plays at half pitch; after 2.5 seconds it is back to 1
		// and the kill is counted.
		Assert.Equal(0.5f, rotor.pitch, 3);
		Play.Do("wait 2.5");
		Assert.Equal(headshots + 1, GameConstants.totalHeadshots);
		Assert.Equal("1", Play.Text("ScoreKillText"));
		Assert.Equal(1f, Play.Find("HeadshotText").renderer.material.color.a);
		Assert.True(GameConstants.isFireEnabled);
		Assert.Equal(1f, rotor.pitch, 3);
		Assert.Null(Play.Find("BulletCamera"));
	}

	[Fact]
	public void ShootingACivilianFailsTheMission()
	{
		Play.Level();
		Play.ShootACivilian();
		Assert.True(GameConstants.isGameOver);
		Assert.True(Play.Active("GameOverDialog"));
		Assert.Contains("AdMob interstitial", Play.Show());
	}

	[Fact]
	public void TheBarrelExplodesOnItsThirdHit()
	{
		Play.Level(weapon: "MK11");
		Play.Do("drag 400 240 343 240");
		// 1.5 seconds of MK11 fire gives two hits, one short of the explosion; after a one-second
		// wait the third shot sets it off with power 1500.
		Play.Fire(1.5f);
		Assert.Null(Play.Find("Detonator"));
		Play.Do("wait 1");
		Play.Fire(0.1f);
		Assert.NotNull(Play.Find("Detonator"));
		Assert.Equal(1500, Play.Find("Detonator").GetComponent<DetonatorForce>().power);
		Assert.Contains("sound Sound/NearExplosionA x1", Play.Show());
	}

	[Fact]
	public void ZombiesTakeTheBarsOneByOneAndThePointsCountUpOnGameOver()
	{
		FPS fps = Play.Level(prefs: "points 2500,totalKills 3");
		// After 5.2 seconds one zombie has hit, and HealthBar10 is the first bar taken.
		Play.Do("wait 5.2");
		Assert.Equal(9, Bars());
		Assert.False(Play.Active("HealthBar10"));
		for (int i = 0; i < 9; i++)
			fps.DoDamage();
		Assert.Equal(0, Bars());
		Assert.False(GameConstants.isGameOver);
		fps.DoDamage();
		Assert.True(GameConstants.isGameOver);
		// Runs at most 90 frames, stopping as soon as the dialog shows.
		for (int i = 0; i < 90 && !Play.Active("GameOverDialog"); i++)
			Engine.Frame();
		// The points text counts up from 300; a touch skips straight to the saved 2500.
		Assert.Equal("300", Play.Text("text_points"));
		Play.Do("touch 100 100");
		Assert.Equal("2500", Play.Text("text_points"));
		Assert.Equal("3", Play.Text("text_kills"));
	}

	[Fact]
	public void RestartReplaysTheLevelAtTheHealthItStartedWith()
	{
		FPS fps = Play.Level();
		// Three hits leave 7 bars; a restart still gives all 10, the health the level started
		// with.
		for (int i = 0; i < 3; i++)
			fps.DoDamage();
		Play.ShootACivilian();
		Play.Do("click gameover_button_restart", "wait 0.1");
		Assert.Equal("Level1", Engine.sceneName);
		Assert.Equal(10, Bars());
	}

	[Fact]
	public void HomeFromGameOverCountsTheAdAndRatingCountersAndGoesToTheMenu()
	{
		Play.Level(prefs: "ad_flag 2");
		Play.ShootACivilian();
		Assert.Contains("Flurry event Maine Menu Button Click", Play.Do("click gameover_button_home", "show"));
		Assert.Equal("MainMenu", Engine.sceneName);
		// Going home adds one to ad_flag, 2 to 3, and the menu opens the rating dialog.
		Assert.Equal(3, PlayerPrefs.GetInt("ad_flag"));
		Assert.True(Play.Active("RatingDialog"));
	}

	[Fact]
	public void SubmitScoreSignsInFirstThenSubmitsTheSavedKills()
	{
		Play.Level(prefs: "totalKills 42");
		Play.ShootACivilian();
		// The first press only signs in, so nothing containing score is recorded; the second
		// submits the saved totalKills of 42.
		string first = Play.Do("click gameover_button_submitScore", "show");
		Assert.Contains("Google Play signed in", first);
		Assert.DoesNotContain("score", first);
		Assert.Contains("leaderboard kill_board score 42", Play.Do("click gameover_button_submitScore", "show"));
	}

	[Fact]
	public void ReachingTheMissionsKillsWinsAndNextMissionLoadsTheNextLevel()
	{
		Play.Level();
		// Area kills are set near their goals so that 0.3 seconds of fire finishes the mission.
		Play.Find("Area2").GetComponent<Area>().kills = 5;
		Play.Find("Area1").GetComponent<Area>().kills = 4;
		Play.Do("wait 2");
		Play.Fire(0.3f);
		Assert.False(GameConstants.isGameStarted);
		Play.Do("wait 4");
		Assert.True(Play.Active("GameCompleteDialog"));
		Assert.Equal(1f, Play.Find("GameCompleteDialog").renderer.material.color.a);
		Assert.StartsWith("You have done a good job.", Play.Text("MissionCompleteText"));
		// Two civilians rescued this mission are counted in GameConstants beyond the saved count.
		Assert.Equal(2, GameConstants.civilianRescued - PlayerPrefs.GetInt("civilianRescued"));
		Play.Do("click complete_button_nextMission");
		Assert.Equal("Level2", Engine.sceneName);
		Assert.Equal(2, GameConstants.levelNo);
	}

	[Fact]
	public void LevelFourBriefsEachStageThenShowsAndSavesTheStats()
	{
		Play.Start();
		// Level 4 is entered directly: the static level number and weapon are set by hand instead
		// of through the menu, then LoadLevel.
		GameConstants.levelNo = 4;
		GameConstants.SelectedWeaponName = "Ak47";
		Application.LoadLevel("Level4");
		// Each of the three stages is briefed, its area checked active, then fired at in
		// 0.1-second bursts until the stage ends, at most 900 bursts.
		for (int stage = 1; stage <= 3; stage++)
		{
			Play.Briefed("Ak47");
			Assert.True(Play.Active("Area" + stage));
			for (int i = 0; i < 900 && GameConstants.isGameStarted; i++)
				Play.Fire(0.1f);
		}
		Play.Do("wait 2.1");
		Assert.True(Play.Active("StatsBackground"));
		Assert.False(Play.Active("Skull"));
		Assert.Equal("9", Play.Text("Kills"));
		Assert.Equal("2", Play.Text("CivilianRescued"));
		// Accuracy is hits over shots as a whole percent, truncated by the int cast: 7 hits of 9
		// shots gives 77%.
		Assert.Equal((int)(100 * GameConstants.shotsHit / GameConstants.shotsFired) + "%", Play.Text("Accuracy"));
		Assert.Equal(9, PlayerPrefs.GetInt("zombie_kills"));
		// The stats page opened again from the menu still shows the saved 9 kills.
		Play.Do("click StatsHomeButton", "click StatsButton");
		Assert.Equal("9", Play.Text("Kills"));
	}

	[Fact]
	public void PauseStopsTheClockTheAreasAndTheSoundsUntilResume()
	{
		Play.Level();
		// One second in, the reload button starts the reload sound, then the game is paused
		// mid-reload.
		Play.Do("wait 1", "touch 725 150", "show", "click PauseButton");
		AudioSource reload = Play.Find("M16").GetComponentsInChildren<AudioSource>().Single(a => a.clip != null && a.clip.name == "Sound/M16Reloading");
		Assert.True(Play.Active("GamePauseDialog"));
		Assert.False(Play.Find("Pivot").audio.isPlaying || reload.isPlaying);
		Assert.Contains("Heyzap interstitial", Play.Show());
		// Five paused seconds leave the clock at 00:01, and no zombie appears.
		Play.Do("wait 5");
		Assert.Equal("00:01", Play.Text("ScoreTimeText"));
		Assert.Null(Play.Find("Zombie"));
		// After resume, 1.1 seconds brings the clock to 00:02 and the rotor and reload sounds play
		// again.
		Play.Do("click ResumeButton", "wait 1.1");
		Assert.Equal("00:02", Play.Text("ScoreTimeText"));
		Assert.NotNull(Play.Find("Zombie"));
		Assert.True(Play.Find("Pivot").audio.isPlaying && reload.isPlaying);
	}

	[Fact]
	public void BackKeyPausesAndHomeGoesToTheMenu()
	{
		Play.Level();
		Play.Do("key Escape");
		Assert.True(Play.Active("GamePauseDialog"));
		Play.Do("click HomeButton");
		Assert.Equal("MainMenu", Engine.sceneName);
	}

	[Fact]
	public void InterstitialsAlternateBetweenRoundsAndChartboostIsShownOnlyOnAndroid()
	{
		FPS fps = Play.Level(prefs: "showChartboost 1");
		Play.Show();
		// Two rounds alternate LeadBolt then Chartboost, and afterwards showChartboost reads 0.
		fps.DisplayAds();
		fps.DisplayAds();
		Assert.Equal(new[] { "LeadBolt interstitial", "Chartboost interstitial" }, Engine.recorded);
		// Reading with default 9 tells a stored 0 from a missing key: a missing key gives 8 and
		// fails.
		Assert.Equal(0, PlayerPrefs.GetInt("showChartboost", 9) - 1);
		fps = Play.Level(desktop: true);
		Play.Show();
		fps.DisplayAds();
		// On the desktop no interstitial is recorded and showChartboost reads 1.
		Assert.Empty(Engine.recorded);
		Assert.Equal(1, PlayerPrefs.GetInt("showChartboost"));
	}

	[Fact]
	public void DesktopPlayerFiresWithTheMouseAndSpace()
	{
		Play.Level(weapon: "MK11", desktop: true);
		float fired = GameConstants.shotsFired;
		// On the desktop Space fires one shot; after a second's wait, holding the mouse for 0.2
		// seconds fires one more.
		Play.Do("key Space");
		Assert.Equal(fired + 1, GameConstants.shotsFired);
		Play.Do("wait 1");
		Play.Fire(0.2f);
		Assert.Equal(fired + 2, GameConstants.shotsFired);
	}

	[Fact]
	public void LoadingBackgroundIsScaledToTheScreen()
	{
		// Screen is static, so the size is put back in finally for the tests that assume 800 by
		// 480.
		Screen.width = 1600;
		Screen.height = 960;
		try
		{
			Play.Level();
			GUITexture loading = Play.Find("LoadingBackground").GetComponent<GUITexture>();
			Play.Do("click PauseButton", "click HomeButton");
			Assert.Equal(1600, loading.pixelInset.width);
			Assert.Equal(960, loading.pixelInset.height);
		}
		finally
		{
			Screen.width = 800;
			Screen.height = 480;
		}
	}

	[Fact]
	public void MissileFliesToTheHelicopterShakesItAndExplodesWithoutForce()
	{
		FPS fps = Play.Level();
		// The missile is built by hand: a kinematic rigidbody, a collider, audio, a SmokeTrail
		// child and a MissileCamera child.
		GameObject missile = new GameObject("Missile");
		missile.transform.position = new Vector3(0, 1.5f, 40);
		missile.AddComponent<Rigidbody>().isKinematic = true;
		missile.AddComponent<Collider>();
		missile.AddComponent<AudioSource>();
		new GameObject("SmokeTrail").transform.parent = missile.transform;
		GameObject camera = new GameObject("MissileCamera");
		camera.AddComponent<Camera>();
		camera.transform.parent = missile.transform;
		Missile m = missile.AddComponent<Missile>();
		m.prefab_detonator = Engine.Prefab(new GameObject("Explosion"));
		m.prefab_detonator.AddComponent<DetonatorForce>();
		m.setPlayer(fps);
		m.setTargetObject(Play.Find("PlayerCollider"));
		Transform pivot = Play.Find("Pivot").transform;
		// Runs up to 90 frames until the missile is destroyed, at which point its bool conversion
		// turns false.
		for (int i = 0; i < 90 && missile; i++)
			Engine.Frame();
		Assert.False(missile);
		// The explosion carries no force: its power is 0.
		Assert.Equal(0, Play.Find("Explosion").GetComponent<DetonatorForce>().power);
		Assert.Contains("sound Sound/HelicopterFallingDown x1", Play.Do("wait 0.5", "show"));
		// The hit shakes the pivot; ShakePosition in the iTween stub lasts one second and then
		// puts localPosition back, so 1.1 seconds later the offset is zero.
		Assert.NotEqual(0, pivot.localPosition.magnitude);
		Play.Do("wait 0.6");
		Assert.Equal(0, pivot.localPosition.magnitude);
	}

	[Fact]
	public void TimeBarShrinksStopsWhilePausedAndTogglesOnceADuration()
	{
		Play.Start();
		GameTimer timer = new GameObject("TimeBar").AddComponent<GameTimer>();
		// With a 4-second duration, GetElapsedTime reports 2 after 2.1 seconds.
		timer.SetTimeDuration(4);
		timer.StartTime();
		Play.Do("wait 2.1");
		Assert.Equal(2, timer.GetElapsedTime());
		// The drawn bar is checked by the string the GUI stub records: the texture name plus
		// Rect.ToString rounded to whole numbers.
		Assert.Contains("GamePlay/timebar (525, 25, 30, 64)", Engine.drawn);
		Assert.False(timer.Toggle());
		// Three paused seconds add nothing to the elapsed time.
		timer.Pause();
		Play.Do("wait 3");
		Assert.Equal(2, timer.GetElapsedTime());
		Assert.False(timer.Toggle());
		timer.Resume();
		Play.Do("wait 2");
		// Toggle gives true once when the duration is reached, then false on the next call.
		Assert.True(timer.Toggle());
		Assert.False(timer.Toggle());
	}
}
