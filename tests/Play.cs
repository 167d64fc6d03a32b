using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's host on a fresh prefs file and plays through its commands.</summary>
static class Play
{
	/// <summary>prefs: "key value" pairs, comma separated.</summary>
	public static string Start(bool desktop = false, string prefs = "")
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, prefs.Replace(' ', '\t').Replace(',', '\n'));
		Host.Start(file, desktop);
		return file;
	}

	public static string Do(params string[] commands) { return string.Concat(commands.Select(Host.Do)); }
	public static string Show() { return Host.Show(); }
	public static GameObject Find(string name) { return Engine.FindAny(name); }
	public static bool Active(string name) { return Find(name) != null && Find(name).activeInHierarchy; }
	public static string Text(string name) { return Find(name).GetComponent<TextMesh>().text; }
	public static void Fire(float seconds) { Do("touch 700 60 " + seconds); }

	/// <summary>Aims at the first civilian and fires once; the game-over dialog shows 2 s later.</summary>
	public static void ShootACivilian() { Do("drag 400 240 445 240", "touch 700 60", "wait 2"); }

	/// <summary>From the menu to the level's first mission with the weapon, through its briefing.</summary>
	public static FPS Level(int level = 1, string weapon = "M16", bool desktop = false, string prefs = "")
	{
		Start(desktop, prefs);
		Do("click PlayButton", "click Level" + level + "Button", "click L" + level + "Mission1", "click " + weapon);
		return Briefed(weapon);
	}

	public static FPS Briefed(string weapon)
	{
		for (int i = 0; i < 900 && !GameConstants.isGameStarted; i++)
			Engine.Frame();
		Engine.Frame();
		return Find(weapon).GetComponent<FPS>();
	}
}
