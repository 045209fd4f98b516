using UnityEngine;

/// <summary>Helpers that put objects together in code, as a scene file would.</summary>
public static class Build
{
	public static GameObject Obj(string name, float x, float y, Transform parent = null, string layer = null)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		if (layer != null) g.layer = LayerMask.NameToLayer(layer);
		return g;
	}

	public static BoxCollider2D Box(GameObject g, float width, float height, bool trigger = false)
	{
		var box = g.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	public static Rigidbody2D Body(GameObject g, bool kinematic = true)
	{
		var body = g.AddComponent<Rigidbody2D>();
		body.isKinematic = kinematic;
		return body;
	}

	public static GameObject Camera(float x, float y)
	{
		GameObject cam = Obj("Main Camera", x, y);
		cam.transform.position = new Vector3(x, y, -10);
		cam.AddComponent<Camera>();
		return cam;
	}

	/// <summary>A hidden holder: what lies under it is out of the scene until it is instantiated.</summary>
	public static Transform Prefabs()
	{
		GameObject holder = Obj("Prefabs", 0, 0);
		holder.SetActive(false);
		return holder.transform;
	}
}

/// <summary>The scenes around the levels: the start-up screen, menu, intro, outro, map and loading.</summary>
public static class Scenes
{
	public static void Register(Assets a)
	{
		Engine.RegisterScene("Start", () =>
		{
			Build.Camera(0, 0);
			var loader = Build.Obj("Loader", 0, 0).AddComponent<LoadingLevel>();
			loader.levelName = "Menu";
			loader.loadTexture = a.Texture("loadbar");
		});
		Engine.RegisterScene("Menu", () => Menu(a));
		Engine.RegisterScene("Intro", () => Story(a, true));
		Engine.RegisterScene("Outro", () => Story(a, false));
		Engine.RegisterScene("Map", () => Map(a));
		Engine.RegisterScene("Loading", () =>
		{
			Build.Camera(0, 0);
			Build.Obj("Loader", 0, 0).AddComponent<LoadingLevelSimple>().skin = a.MainMenu;
		});
	}

	static readonly string[,] Monsters = {
		{ "Raptor", "Fast and hungry, it patrols the hills.", "Раптор", "Быстрый и голодный, он обходит холмы." },
		{ "Cannibal", "Throws spears at whoever he sees.", "Людоед", "Бросает копья во всех, кого видит." },
		{ "Troll", "Waits by the path and strikes.", "Тролль", "Ждёт у тропы и нападает." },
	};

	static void Menu(Assets a)
	{
		Build.Camera(0, 0);
		GameObject startText = Build.Obj("StartText", 0, 0);
		startText.AddComponent<GUIText>().text = "START";
		GameObject mainBlock = Build.Obj("MainMenuBlock", 0, 0);
		GameObject aboutBlock = Build.Obj("AboutMenuBlock", 0, 0);
		aboutBlock.SetActive(false);
		GameObject monsters = Build.Obj("MonstersBlock", 0, 40);
		monsters.SetActive(false);
		for (int i = 0; i < Monsters.GetLength(0); i++)
		{
			var page = Build.Obj("Monster" + (i + 1), i * 20, 0, monsters.transform).AddComponent<LevelNumber>();
			page.level = i + 1;
			page.name = Monsters[i, 0];
			page.description = Monsters[i, 1];
			page.nameRUS = Monsters[i, 2];
			page.descriptionRUS = Monsters[i, 3];
		}
		GameObject family = Build.Obj("Family", 0, 0);
		family.SetActive(false);

		var menu = Build.Obj("Menu", 0, 0).AddComponent<GameStarted>();
		menu.MainMenuSkin = a.MainMenu;
		menu.ScoreSkin = a.Score;
		menu.PauseSkin = a.Pause;
		menu.FailSkin = a.Fail;
		menu.VictorySkin = a.Victory;
		menu.MapSkin = a.Map;
		menu.StartText = startText;
		menu.MainMenuBlock = mainBlock.transform;
		menu.AboutMenuBlock = aboutBlock.transform;
		menu.MonstersBlock = monsters.transform;
		menu.family = family;
		menu.click = a.Clip("click");
	}

	static void Story(Assets a, bool intro)
	{
		Build.Camera(0, 0);
		var story = Build.Obj(intro ? "Intro" : "Outro", 0, 0).AddComponent<GoNext>();
		story.MainMenuSkin = a.MainMenu;
		story.loadIntro = intro;
	}

	/// <summary>The map stands at x 11, so that SlideMap's 22-unit travel (1.1 units a level) shows
	/// each end; its level buttons stand 1.1 units apart from x -11 at y 1, the bonus level's button
	/// under level 1 at y -2. Opened with level c selected, level n is at screen x 640 + 79.2 (n - c),
	/// y 432, and the bonus level's at x 640 - 79.2 (c - 1), y 216.</summary>
	static void Map(Assets a)
	{
		Build.Camera(0, 0);
		GameObject map = Build.Obj("Map", 11, 0);
		for (int i = 1; i <= Constants.totalLevels; i++)
		{
			GameObject level = Build.Obj("Level" + i, -11 + (i - 1) * 1.1f, 1, map.transform);
			Build.Obj("level", 0, 0, level.transform).AddComponent<Animator>();
			GameObject button = Build.Obj("button", 0, 0, level.transform);
			button.AddComponent<Animator>();
			Build.Box(button, 1, 1);
			button.AddComponent<LevelNumber>().level = i;
		}
		GameObject bonus = Build.Obj("BonusLevel", -11, -2, map.transform);
		bonus.AddComponent<Animator>();
		Build.Box(bonus, 1, 1);
		bonus.AddComponent<LevelNumber>().level = 0;

		GameObject parts = Build.Obj("BonusParts", -5, -3, map.transform);
		for (int i = 1; i <= 7; i++) Build.Obj("Part" + i, i * 0.5f, 0, parts.transform).SetActive(false);
		Build.Obj("BG", 0, 0, parts.transform);
		Build.Obj("LevelBonus", 0, 0, parts.transform).SetActive(false);
		parts.AddComponent<BonusControl>();

		var buttons = map.AddComponent<MapButtons>();
		buttons.mapSkin = a.Map;
		buttons.click = a.Clip("click");
		buttons.bonusLevel = bonus.transform;
		map.AddComponent<SlideMap>();
	}
}
