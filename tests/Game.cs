using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the host program as a player would, each test with its own PlayerPrefs file and a fixed seed.</summary>
public abstract class Game : IDisposable
{
	protected readonly string prefs = Path.GetTempFileName();
	protected readonly StringWriter output = new StringWriter();
	protected Host host;

	public void Dispose() { File.Delete(prefs); }

	protected void Save(string key, int value) { PlayerPrefs.path = prefs; PlayerPrefs.SetInt(key, value); }

	protected void Run(params string[] commands) { foreach (string c in commands) host.Run(c); }

	/// <summary>A start of the program, on a phone when platform says so.</summary>
	protected void Start(string platform = "WindowsPlayer") { host = new Host(output, prefs, 1); Run("platform " + platform); }

	/// <summary>The start-up screen, then the menu.</summary>
	protected void ToMenu(string platform = "WindowsPlayer") { Start(platform); Run("frames 212", "touch 0 0 Began", "frames 2"); }

	/// <summary>From the menu through the map into a level, the saved current level set to it, and
	/// past the level's start delay unless told otherwise.</summary>
	protected void ToLevel(int level, string platform = "WindowsPlayer", bool started = true)
	{
		Save("isShowIntro", 1);
		Save("CurrentLevel", level);
		ToMenu(platform);
		Run("click buttonPlay", "frames 2", "click buttonGo", "frames 4");
		if (started) Run("frames 200");
	}

	/// <summary>Holds the Horizontal axis toward x until the player gets there, then lets go.</summary>
	protected void WalkTo(float x)
	{
		int way = x > Player.transform.position.x ? 1 : -1;
		Run("axis Horizontal " + way);
		for (int i = 0; i < 1000 && (Player.transform.position.x - x) * way < 0; i++) Run("frames 1");
		Run("axis Horizontal 0");
	}

	protected string Said { get { return output.ToString(); } }
	protected int Heard(string clip) { return Said.Split('\n').Count(l => l.Trim() == "sound: " + clip); }
	protected static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name); }
	protected static GameObject Player { get { return GameObject.Find("Player(Clone)"); } }
	protected static string[] Drawn(string kind) { return GUI.drawn.Where(r => r.kind == kind).Select(r => r.style + ":" + r.text).ToArray(); }
}
