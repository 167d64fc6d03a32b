/*
 * Drives the main menu through the Play helper and checks what each click or back key leaves
 * active, what ends up in PlayerPrefs and GameConstants, and which service calls and device
 * actions the host records. Every test begins with Play.Start, which writes the given prefs to a
 * new temporary file and restarts the host, so saved state never carries over between tests.
 * Play.Do runs its commands in order and returns their output, and tests look for recorded calls
 * in the text a "show" command adds.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartShowsTheSavedStatsUnlocksTheFirstMissionsAndStartsTheServices()
	{
		// Each prefs pair becomes one tab-separated line of the temporary prefs file; survival
		// time is stored as separate minutes and seconds keys, so 2 and 5 must read 2:05, with the
		// seconds padded.
		Play.Start(prefs: "shotsFired 12,shotsHit 6,accuracy 50,civilianRescued 3,minutes 2,seconds 5,zombie_kills 7");
		string shown = Play.Do("click StatsButton", "show");
		foreach (string text in new[] { "ShotsFired: 12", "ShotsHit: 6", "Accuracy: 50%", "CivilianRescued: 3", "SurvivalTime: 2:05", "Kills: 7" })
			Assert.Contains("text " + text + "\n", shown);
		foreach (string call in new[] { "Flurry session start", "Chartboost init", "LeadBolt init", "AdMob init", "Heyzap fetch" })
			Assert.Contains(call, shown);
		// The prefs hold no level 3 keys, so this 1 must be written at start: the first mission of
		// level 3 is open while its second stays locked.
		Assert.Equal(1, PlayerPrefs.GetInt("l3m1"));
		Assert.Equal(0, PlayerPrefs.GetInt("l3m2"));
	}

	[Fact]
	public void StatsPanelTakesThePlaceOfTheMenuButtonsUntilBack()
	{
		Play.Start();
		Play.Do("click StatsButton");
		Assert.True(Play.Active("StatsBackground"));
		Assert.False(Play.Active("PlayButton") || Play.Active("MoreButton") || Play.Active("RateUsButton") || Play.Active("StatsButton"));
		Play.Do("click StatsBackButton");
		Assert.False(Play.Active("StatsBackground"));
		Assert.True(Play.Active("PlayButton") && Play.Active("StatsButton"));
	}

	[Fact]
	public void PlayShowsTheSelectionScreen()
	{
		Play.Start();
		Play.Do("click PlayButton");
		Assert.False(Play.Active("MenuSelectionGUI") || Play.Active("MainMenu"));
		Assert.True(Play.Active("WeaponSelectionScene"));
	}

	[Fact]
	public void LevelButtonSelectsItsLevelAndAnUnlockedMissionIsChosen()
	{
		// Only l2m2 is set in prefs, yet L2Mission1 is also expected to be selectable, so a
		// level's first mission needs no key.
		Play.Start(prefs: "l2m2 1");
		Play.Do("click PlayButton", "click Level2Button");
		Assert.True(Play.Active("Level2Selected") && Play.Active("Level2Missions") && Play.Active("Level2Brief"));
		Assert.False(Play.Active("Level1Missions") || Play.Active("Level1Brief") || Play.Active("Level2Button"));
		Assert.True(Play.Active("Level1Button"));
		Play.Do("click L2Mission2");
		Assert.Equal(2, GameConstants.levelNo);
		Assert.Equal(2, GameConstants.missionNo);
		// A chosen mission gets a green channel of 0.8, and choosing another puts it back to 1, so
		// only one mission is marked at a time.
		Assert.Equal(0.8f, Play.Find("L2Mission2").renderer.material.color.g);
		Play.Do("click L2Mission1");
		Assert.Equal(1, GameConstants.missionNo);
		Assert.Equal(1f, Play.Find("L2Mission2").renderer.material.color.g);
	}

	[Fact]
	public void LockedMissionTurnsTheButtonsOffUntilBackClosesItsDialog()
	{
		Play.Start();
		// Read before the locked click so the test can show that a locked mission leaves the
		// current choice unchanged.
		int mission = GameConstants.missionNo;
		Play.Do("click PlayButton", "click L1Mission3");
		Assert.True(Play.Active("LockedMissionDialog"));
		Assert.Equal(mission, GameConstants.missionNo);
		// While the locked dialog is open, weapon clicks do nothing and the scene stays MainMenu;
		// after Escape the same click loads Level1.
		Play.Do("click M16");
		Assert.Equal("MainMenu", Engine.sceneName);
		Play.Do("key Escape", "click L1Mission1", "click M16");
		Assert.Equal("Level1", Engine.sceneName);
	}

	[Fact]
	public void WeaponButtonKeepsTheWeaponAndLoadsTheSelectedLevel()
	{
		Play.Start();
		Play.Do("click PlayButton", "click Level3Button", "click L3Mission1", "click MK11");
		Assert.Equal("MK11", GameConstants.SelectedWeaponName);
		Assert.Equal("Level3", Engine.sceneName);
	}

	[Fact]
	public void RatingDialogShowsOnlyWhenTheCounterIsOneAndTwoStartsItAgain()
	{
		Play.Start(prefs: "rateus 2");
		Assert.False(Play.Active("RatingDialog"));
		// A counter of 2 is reset to 0 with no dialog; the default of 9 tells a stored 0 apart
		// from a missing key.
		Assert.Equal(0, PlayerPrefs.GetInt("rateus", 9));
		Play.Start(prefs: "rateus -1");
		Assert.False(Play.Active("RatingDialog"));
		Play.Start(prefs: "rateus 1");
		Assert.True(Play.Active("RatingDialog"));
		// The open rating dialog blocks the Play button.
		Play.Do("click PlayButton");
		Assert.False(Play.Active("WeaponSelectionScene"));
	}

	[Fact]
	public void LikeItOpensTheStorePageAndNeverAsksAgain()
	{
		Play.Start(prefs: "rateus 1");
		string shown = Play.Do("click button_likeit", "show");
		Assert.Contains("OpenURL market://details?id=" + AdNetworkID_Android.PACKAGE_NAME, shown);
		Assert.False(Play.Active("RatingDialog"));
		// -1 ends rating for good: the dialog stays shut and the menu responds at once.
		Assert.Equal(-1, PlayerPrefs.GetInt("rateus"));
		Play.Do("click PlayButton");
		Assert.True(Play.Active("WeaponSelectionScene"));
	}

	[Fact]
	public void NotNowClosesTheDialogAndBugAlsoSendsTheFeedbackMail()
	{
		Play.Start(prefs: "rateus 1");
		string shown = Play.Do("click button_notnow", "show");
		Assert.False(Play.Active("RatingDialog"));
		// Not now only closes the dialog and sets the counter to 0; the bug button does the same
		// and also starts the device mail activity.
		Assert.DoesNotContain("sendEmail", shown);
		Assert.Equal(0, PlayerPrefs.GetInt("rateus", 9));
		Play.Start(prefs: "rateus 1");
		shown = Play.Do("click button_bug", "show");
		Assert.False(Play.Active("RatingDialog"));
		Assert.Equal(0, PlayerPrefs.GetInt("rateus", 9));
		Assert.Contains("device com.oas.emailcompose.EmailActivity.sendEmail(", shown);
	}

	[Fact]
	public void MenuButtonsOpenTheStoreTheMoreAppsPageAndTheFeedbackMail()
	{
		Play.Start();
		string shown = Play.Do("click RateUsButton", "click MoreButton", "click FeedbackButton", "click StoreButton", "show");
		Assert.Contains("OpenURL market://details?id=" + AdNetworkID_Android.PACKAGE_NAME, shown);
		Assert.Contains("OpenURL " + AdNetworkID_Android.MORE_APPS_URL, shown);
		Assert.Contains("EmailActivity.sendEmail(", shown);
		// All four clicks play the same click sound.
		Assert.Contains("sound Sound/Button Click2 x4", shown);
		// On desktop no store URL opens.
		Play.Start(desktop: true);
		Assert.DoesNotContain("OpenURL", Play.Do("click RateUsButton", "show"));
	}

	[Fact]
	public void AchievementButtonSignsInFirstThenShowsTheAchievements()
	{
		Play.Start();
		string first = Play.Do("click AchievementButton", "show");
		// The first press only signs in; the achievements appear on the next press.
		Assert.Contains("Google Play signed in", first);
		Assert.DoesNotContain("achievements shown", first);
		Assert.Contains("achievements shown", Play.Do("click AchievementButton", "show"));
	}

	[Fact]
	public void BackKeyOnTheMenuOpensTheExitDialogWithAnInterstitialWhenOnline()
	{
		Play.Start();
		string offline = Play.Do("key Escape", "show");
		Assert.Contains("MainActivity.ShowExitDialog()", offline);
		Assert.DoesNotContain("Heyzap interstitial", offline);
		// Until reachability is set to a network the host counts as offline, and the exit dialog
		// shows without an interstitial.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Assert.Contains("Heyzap interstitial menu", Play.Do("key Escape", "show"));
		Play.Start(desktop: true);
		Assert.DoesNotContain("ShowExitDialog", Play.Do("key Escape", "show"));
	}

	[Fact]
	public void BackKeyClosesTheRatingDialogStatsPanelAndLockedDialogAndLeavesTheSelectionScreen()
	{
		Play.Start(prefs: "rateus 1");
		Play.Do("key Escape");
		Assert.False(Play.Active("RatingDialog"));
		Assert.DoesNotContain("ShowExitDialog", Play.Do("click StatsButton", "key Escape", "show"));
		Assert.False(Play.Active("StatsBackground"));
		Assert.True(Play.Active("PlayButton"));
		Play.Do("click PlayButton", "click L1Mission2", "key Escape");
		// One Escape closes only the locked dialog and stays on the selection screen; the next
		// Escape brings back the menu.
		Assert.False(Play.Active("LockedMissionDialog") || Play.Active("MenuSelectionGUI"));
		Play.Do("key Escape");
		Assert.True(Play.Active("MenuSelectionGUI"));
	}

	[Fact]
	public void QuitEndsTheAnalyticsSession()
	{
		Play.Start();
		Engine.Quit();
		Assert.Contains("Flurry session end", Play.Show());
	}
}
