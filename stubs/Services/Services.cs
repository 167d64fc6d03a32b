// Stand-ins for the ad, analytics and sign-in kits (Chartboost, LeadBolt, AdMob, Heyzap, Flurry,
// Google Play games). No network: each call is recorded, in order, for the host to print.
using System;
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		public static void init(string appId, string appSignature) { Engine.Record("Chartboost init"); }
		public static void showInterstitial(string location) { Engine.Record("Chartboost interstitial"); }
	}
}

public static class LeadBoltWrapper
{
	public static void init(string sectionId) { Engine.Record("LeadBolt init"); }
	public static void LoadInterstitial() { Engine.Record("LeadBolt interstitial"); }
}

public static class AdMob
{
	public static void init(string adUnitId) { Engine.Record("AdMob init"); }
	public static void showInterstitial() { Engine.Record("AdMob interstitial"); }
}

public static class HZInterstitialAd
{
	public static void fetch() { Engine.Record("Heyzap fetch"); }
	public static void show(string tag) { Engine.Record("Heyzap interstitial " + tag); }
}

public class FlurryAgent
{
	public static readonly FlurryAgent Instance = new FlurryAgent();
	public void onStartSession(string apiKey) { Engine.Record("Flurry session start"); }
	public void logEvent(string eventName) { Engine.Record("Flurry event " + eventName); }
	public void onEndSession() { Engine.Record("Flurry session end"); }
}

/// <summary>Sign-in and leaderboards: beginSignIn signs in at once; each board keeps its best score.</summary>
public static class GooglePlayCenterWrapper
{
	public const string leaderboard_kill_board = "kill_board";
	static bool signedIn;
	static System.Collections.Generic.Dictionary<string, long> best = new System.Collections.Generic.Dictionary<string, long>();
	public static event Action onSignInSucceededEvent;

	internal static void Reset()
	{
		signedIn = false;
		onSignInSucceededEvent = null;
		best.Clear();
	}

	public static bool isSignedIn() { return signedIn; }

	/// <summary>
	/// Signs in at once, inside the call, and raises onSignInSucceededEvent before returning; the
	/// real sign-in goes through the platform's own flow and reports success later.
	/// </summary>
	public static void beginSignIn()
	{
		signedIn = true;
		Engine.Record("Google Play signed in");
		if (onSignInSucceededEvent != null) onSignInSucceededEvent();
	}

	public static void SubmitScore(string leaderboardId, long score)
	{
		long old;
		best[leaderboardId] = best.TryGetValue(leaderboardId, out old) ? Math.Max(old, score) : score;
		Engine.Record("leaderboard " + leaderboardId + " score " + score + ", best " + best[leaderboardId]);
	}

	public static void showLeaderboard(string leaderboardId) { Engine.Record("leaderboard " + leaderboardId + " shown"); }
	public static void showAcievements() { Engine.Record("achievements shown"); }
}
