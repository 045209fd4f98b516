/*
 * Stands in for the Unity editor and player around the game. The constructor resets the engine and
 * writes every mutable static field of the game's assembly back to the value it had at the first
 * construction. It then fills the layer table and collision rules, registers all scenes and loads
 * Start. After that, each Run call takes one text command that changes the input or GUI state the
 * next frames read, advances frames, or prints state to the given writer. Assets hands the scene
 * builders blank named objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays Unity's part for the game: the project's settings, the scenes and prefabs, and a command
/// loop that feeds input, runs frames and prints what the game shows.
/// </summary>
public class Host
{
	/// <summary>
	/// Each name sits at its layer number, because the constructor copies the array into
	/// LayerMask.layerNames by index and Look reads names back by g.layer. The blank entries hold
	/// numbers 3, 6 and 7, so Player lands on 8 and Glider on 14.
	/// </summary>
	public static readonly string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
		"Player", "ImmortalPlayer", "Ground", "Platform", "Damage", "FatalDamage", "Glider" };

	readonly TextWriter output;
	static Dictionary<FieldInfo, object> launchStatics;

	/// <summary>A start of the program: fresh statics, the settings, the scenes, then the first scene.</summary>
	public Host(TextWriter output, string prefsFile, int? seed = null)
	{
		this.output = output;
		Engine.Reset();
		Engine.Log = output.WriteLine;
		// Recorded only once per process, with readonly and const fields left out. A later Host
		// restores which object each field refers to, not the contents of that object.
		if (launchStatics == null)
			launchStatics = typeof(Constants).Assembly.GetTypes()
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsInitOnly && !f.IsLiteral).ToDictionary(f => f, f => f.GetValue(null));
		foreach (var field in launchStatics) field.Key.SetValue(null, field.Value);
		PlayerPrefs.path = prefsFile;
		if (seed.HasValue) UnityEngine.Random.seed = seed.Value;

		Array.Copy(Layers, LayerMask.layerNames, Layers.Length);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("ImmortalPlayer"), LayerMask.NameToLayer("Damage"));
		// This covers all 32 layers, Glider's own included.
		for (int layer = 0; layer < 32; layer++) Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Glider"), layer);

		var assets = new Assets();
		Scenes.Register(assets);
		Levels.Register(assets);
		Engine.Load("Start");
	}

	/// <summary>Runs one command line of the README's table.</summary>
	public void Run(string line)
	{
		// A null separator splits on any whitespace, and empty entries are dropped: "  axis
		// Horizontal  -1 " becomes axis, Horizontal, -1.
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		switch (w[0])
		{
			case "frames":
				// The loop stops early once the game quits, so "frames 100" may run fewer than 100
				// frames.
				for (int i = int.Parse(w[1]); i > 0 && !Engine.quit; i--) Engine.Frame();
				break;
			case "click": GUI.clicks.Add(w[1]); break;
			// A key stays held across frames until keyup. Parsing ignores case, so "key space"
			// gives KeyCode.Space.
			case "key": Input.heldKeys.Add(Enum.Parse<KeyCode>(w[1], true)); break;
			case "keyup": Input.heldKeys.Remove(Enum.Parse<KeyCode>(w[1], true)); break;
			case "button": Input.pressedButtons.Add(w[1]); break;
			case "axis": Input.axes[w[1]] = Number(w[2]); break;
			case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0); break;
			case "mousedown": Input.mouseDown = true; break;
			case "mouseup": Input.mouseUp = true; break;
			case "touch":
				// Replaces any earlier touches with this single one.
				Input.touches = new[] { new Touch { position = new Vector2(Number(w[1]), Number(w[2])), phase = Enum.Parse<TouchPhase>(w[3], true) } };
				break;
			case "platform": Application.platform = Enum.Parse<RuntimePlatform>(w[1], true); break;
			case "gui":
				// Distinct keeps the first occurrence of each text, so a record drawn many times
				// prints once, in order.
				foreach (string shown in GUI.drawn.Select(r => r.ToString()).Distinct()) output.WriteLine(shown);
				break;
			// The rest of the line is rejoined, so names with spaces, such as Main Camera, work.
			case "look": Look(string.Join(" ", w.Skip(1))); break;
			default: output.WriteLine("error: unknown command " + w[0]); break;
		}
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	void Look(string name)
	{
		// An active object wins over an inactive one of the same name, such as a copy under the
		// hidden prefab holder. Ties keep Engine.objects order, since OrderBy is stable.
		GameObject g = Engine.objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
		if (g == null) { output.WriteLine(name + ": not found"); return; }
		output.WriteLine(name + ": active " + g.activeInHierarchy + ", position " + g.transform.position + ", scale " + g.transform.localScale
			+ ", layer " + LayerMask.layerNames[g.layer]
			+ (g.rigidbody2D != null ? ", velocity " + g.rigidbody2D.velocity : "")
			+ (g.collider2D != null ? ", trigger " + g.collider2D.isTrigger : ""));
		Animator anim = g.GetComponent<Animator>();
		if (anim != null && anim.parameters.Count > 0)
			output.WriteLine("  Animator: " + string.Join(", ", anim.parameters.Select(p => p.Key + " " + p.Value)));
		if (g.audio != null) output.WriteLine("  AudioSource: volume " + g.audio.volume + ", playing " + g.audio.isPlaying);
		TextMesh text = g.GetComponent<TextMesh>();
		if (text != null) output.WriteLine("  TextMesh: text " + text.text);
		SpriteRenderer sprite = g.GetComponent<SpriteRenderer>();
		// SpriteRenderer is tested first because it derives from Renderer, so g.renderer would
		// find it too.
		if (sprite != null) output.WriteLine("  SpriteRenderer: sprite " + Show(sprite.sprite));
		else if (g.renderer != null) output.WriteLine("  Renderer: mainTextureOffset " + g.renderer.material.mainTextureOffset);
		foreach (MonoBehaviour script in g.GetComponents<MonoBehaviour>())
			output.WriteLine("  " + script.GetType().Name + ": " + string.Join(", ", script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
				.Select(f => f.Name + " " + Show(f.GetValue(script)))));
	}

	static string Show(object v)
	{
		// A destroyed Object turns false through the implicit bool conversion and prints none.
		if (v is UnityEngine.Object) return (UnityEngine.Object)v ? ((UnityEngine.Object)v).name : "none";
		return v == null ? "none" : Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}

/// <summary>The project's assets: the six skins, and blank placeholder clips, textures and sprites by name.</summary>
public class Assets
{
	public readonly GUISkin MainMenu = new GUISkin { name = "MainMenuSkin" }, Score = new GUISkin { name = "ScoreSkin" },
		Pause = new GUISkin { name = "PauseSkin" }, Fail = new GUISkin { name = "FailSkin" },
		Victory = new GUISkin { name = "VictorySkin" }, Map = new GUISkin { name = "MapSkin" };

	public AudioClip Clip(string name) { return new AudioClip { name = name }; }
	public Texture2D Texture(string name) { return new Texture2D { name = name }; }
	public Sprite Sprite(string name) { return new Sprite { name = name }; }
}
