// The engine's part of the game: registers the scenes, loads MainMenu, runs frames and passes on the
// user's actions, one a line on standard input (see README). `--desktop` runs as a desktop player.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Scenes must be registered before MainMenu can be loaded by name; one frame then runs before
	/// the first command is read.
	/// </summary>
	public static void Start(string prefsFile, bool desktop)
	{
		Engine.Boot(prefsFile, desktop);
		Scenes.Register();
		Engine.Load("MainMenu");
		Engine.Frame();
	}

	/// <summary>
	/// The invariant culture makes a dot the decimal mark on any locale; a bad number throws
	/// FormatException, which Main reports.
	/// </summary>
	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Runs 30 frames a second, rounded, and at least one: wait 0.5 runs 15 frames, and wait 0 runs
	/// one.
	/// </summary>
	static void Frames(float seconds)
	{
		for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 30)); i++)
			Engine.Frame();
	}

	static void Pointer(float x, float y, TouchPhase phase)
	{
		Engine.Pointer(x, y, phase);
		Engine.Frame();
	}

	/// <summary>Carries out one command; returns what it prints.</summary>
	public static string Do(string line)
	{
		// Runs of spaces count as one separator; a blank line leaves no words and falls to the
		// empty case.
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (w.Length == 0 ? "" : w[0])
		{
			case "click":
				// The name is rejoined with single spaces, so names that contain a space, such as
				// Main Camera, can be given.
				GameObject button = GameObject.Find(string.Join(" ", w.Skip(1)));
				if (button == null) return "no active " + string.Join(" ", w.Skip(1)) + "\n";
				Engine.Click(button);
				Engine.Frame();
				return "";
			case "touch":
				Pointer(Number(w[1]), Number(w[2]), TouchPhase.Began);
				// touch 400 240 1 gives Began, 29 Stationary and Ended; without SECONDS only Began
				// and Ended are sent.
				for (int i = 1; i < Math.Round((w.Length > 3 ? Number(w[3]) : 0) * 30); i++)
					Pointer(Number(w[1]), Number(w[2]), TouchPhase.Stationary);
				Pointer(Number(w[1]), Number(w[2]), TouchPhase.Ended);
				return "";
			case "drag":
				Pointer(Number(w[1]), Number(w[2]), TouchPhase.Began);
				// drag 0 0 100 50 moves through (20,10), (40,20) ... (100,50), then ends at that
				// point.
				for (int i = 1; i <= 5; i++)
					Pointer(Number(w[1]) + (Number(w[3]) - Number(w[1])) * i / 5, Number(w[2]) + (Number(w[4]) - Number(w[2])) * i / 5, TouchPhase.Moved);
				Pointer(Number(w[3]), Number(w[4]), TouchPhase.Ended);
				return "";
			case "key":
				// Names match ignoring case, and an unknown one throws ArgumentException. The key
				// is down for one frame and up the next.
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
				Engine.Key(key, true);
				Engine.Frame();
				Engine.Key(key, false);
				Engine.Frame();
				return "";
			case "wait":
				Frames(Number(w[1]));
				return "";
			case "show":
				return Show();
			case "is":
				GameObject go = Engine.FindAny(string.Join(" ", w.Skip(1)));
				return (go == null ? "missing" : go.activeInHierarchy ? "active" : "inactive") + "\n";
			case "":
				return "";
		}
		return "commands: click NAME, touch X Y [SECONDS], drag X1 Y1 X2 Y2, key NAME, wait SECONDS, show, is NAME, quit\n";
	}

	/// <summary>The scene, its texts, what OnGUI drew and what was recorded since the last show.</summary>
	public static string Show()
	{
		StringBuilder s = new StringBuilder("scene " + Engine.sceneName + "\n");
		foreach (GameObject go in Engine.Objects().Where(o => o.activeInHierarchy && o.GetComponent<TextMesh>() != null))
			s.Append("text " + go.name + ": " + go.GetComponent<TextMesh>().text.Replace("\n", "\\n") + "\n");
		foreach (string d in Engine.drawn)
			s.Append("drawn " + d + "\n");
		foreach (string r in Engine.recorded)
			s.Append(r + "\n");
		foreach (var p in Engine.sounds)
			s.Append("sound " + p.Key + " x" + p.Value + "\n");
		// Recorded calls and sounds are cleared so that each show lists only what is new; drawn is
		// not cleared here.
		Engine.recorded.Clear();
		Engine.sounds.Clear();
		return s.ToString();
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start("PlayerPrefs.txt", args.Contains("--desktop"));
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			try
			{
				// A missing argument, a bad number or an unknown key prints cannot read and the
				// loop goes on; any other exception ends the program.
				Console.Write(Host.Do(line));
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("cannot read: " + line);
			}
		}
		// A last Show prints what was recorded since the previous one, including anything recorded
		// during Quit.
		Engine.Quit();
		Console.Write(Host.Show());
	}
}
