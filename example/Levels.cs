/*
 * Builds each level scene in code when it is loaded. Register gives the engine one builder per
 * level number. Level creates the parts every level shares, picks one of eight layouts from the
 * number, and lets that layout's method add its objects. The shared parts reach the layout methods
 * through a Kit, so its fields are filled before the switch. The end and checkpoint positions come
 * back from the switch through two locals it may change. Objects placed under the inactive holder
 * from Prefabs stay out of the scene; everything else is live at once.
 */
using UnityEngine;
using static Build;

/// <summary>
/// The levels and their prefabs. Level0 is the timed bonus level; Level1 to Level21 repeat seven
/// layouts (Level n has layout (n - 1) % 7 + 1). The player starts at x 0, y 0.6 and walks 4 units
/// a second; there is no gravity, so a jump rises until something stops it. README.md has the map.
/// </summary>
public static class Levels
{
	public static void Register(Assets a)
	{
		// The bound is inclusive, giving totalLevels + 1 scenes: Level0, the bonus level, then
		// Level1 up to Level totalLevels.
		for (int n = 0; n <= Constants.totalLevels; n++)
		{
			// The copy gives each lambda its own number. Capturing n directly would make every
			// scene see n's value after the loop, totalLevels + 1.
			int level = n;
			Engine.RegisterScene("Level" + n, () => Level(a, level));
		}
	}

	static void Level(Assets a, int n)
	{
		var kit = new Kit { a = a, prefabs = Prefabs() };
		// Filled before any layout runs, because Fruit, Rune and the bonus part read
		// kit.scoreText.transform.
		kit.scoreText = Obj("ScoreText", 0, 0, kit.prefabs);
		kit.scoreText.AddComponent<ScoreDestroy>();
		Obj("Text", 0, 0, kit.scoreText.transform).AddComponent<TextMesh>();
		GameObject controls = Controls(kit.prefabs);
		// Both players are built under the hidden holder with the same parts. Only controlEnabled
		// differs: off for Player, on for FlyingPlayer. The manager gets Player, and the glider
		// layout gets FlyingPlayer through the kit.
		GameObject player = Player(a, kit.prefabs, "Player", controls, false);
		kit.flyingPlayer = Player(a, kit.prefabs, "FlyingPlayer", controls, true);
		kit.player = player;
		kit.fruits = Obj("Fruits", 0, 0).transform;

		GameObject borders = Obj("Borders", 0, 2);
		// The box is disabled, so it only carries a 60 by 40 size around (0, 2). Its transform is
		// what GameCamera and ScrollBackground receive.
		Box(borders, 60, 40).enabled = false;
		kit.borders = borders.transform;
		GameObject spawn = Obj("Spawn", 0, 0.6f);

		// Worked numbers: Level 0 gives layout 0, Level 1 gives 1, Level 7 gives 7, Level 8 gives
		// 1 again, and Level 21 gives 7.
		int layout = n == 0 ? 0 : (n - 1) % 7 + 1;
		// The start ground spans x -2 to 2 with its top at y 0. Layout 3 leaves it out and puts a
		// Plank under the start instead.
		if (layout != 3) Box(Obj("Ground", 0, -0.5f, null, "Ground"), 4, 1);
		// Layouts 0 and 1 keep both defaults, and layouts 4, 6 and 7 keep check 7. Layout 5 puts
		// the checkpoint behind the start, at x -9.
		float end = 11, check = 7;
		switch (layout)
		{
			case 0: for (int i = 1; i <= 5; i++) kit.Fruit("Fruit" + i, i, 0.6f); break;
			// Integer division numbers the bonus parts: levels 1, 8 and 15 give 7 / 7 = 1, 14 / 7
			// = 2 and 21 / 7 = 3.
			case 1: Meadow(kit, (n + 6) / 7); break;
			case 2: Runes(kit); end = 14; check = 9; break;
			case 3: Platforms(kit); end = 30; check = 7.5f; break;
			case 4: Patrol(kit); end = 12; break;
			case 5: Cannibals(kit); end = 20; check = -9; break;
			case 6: Traps(kit); end = 17; break;
			case 7: Cave(kit); end = 6; break;
		}
		GameObject checkpoint = Obj("Checkpoint", check, 0.6f);
		// The checkpoint's box is a trigger; the end point's box is solid.
		Box(checkpoint, 0.5f, 2, true);
		checkpoint.AddComponent<Animator>();
		checkpoint.AddComponent<CheckpointON>();
		GameObject endPoint = Obj("EndPoint", end, 0.6f);
		Box(endPoint, 1, 2);
		endPoint.AddComponent<EndGame>();

		GameObject cam = Camera(0, 2);
		Obj("Tint", 0, 0, cam.transform).SetActive(false);
		Obj("Music", 0, 0, cam.transform).AddComponent<AudioSource>().isPlaying = true;
		GameObject startText = Obj("StartText", 0, 0);
		startText.AddComponent<GUIText>().text = "GO!";
		var manager = cam.AddComponent<GameManager>();
		manager.player = player;
		manager.spawn = spawn.transform;
		manager.checkpoint = checkpoint.transform;
		manager.startText = startText.GetComponent<GUIText>();
		var follow = cam.AddComponent<GameCamera>();
		follow.borders = borders.transform;
		follow.isFixedY = layout != 7; // the glider's layout follows the flyer's height
		var score = cam.AddComponent<ScoreAndControls>();
		score.fruitsLayer = kit.fruits;
		// Only the bonus level gets a 60-second timer; every other level passes 0.
		score.timerSecs = n == 0 ? 60 : 0;
		cam.AddComponent<Pause>();
	}

	static GameObject Controls(Transform prefabs)
	{
		GameObject controls = Obj("Controls", 0, 0, prefabs);
		controls.AddComponent<Controls>();
		string[] names = { "ButtonLeft", "left", "ButtonRight", "right", "ButtonJump", "jump", "ButtonDown", "down" };
		for (int i = 0; i < names.Length; i += 2)
		{
			GameObject button = Obj(names[i], 0, 0, controls.transform);
			button.AddComponent<GUITexture>();
			button.AddComponent<TouchLogic>().buttonName = names[i + 1];
		}
		return controls;
	}

	static GameObject Player(Assets a, Transform prefabs, string name, GameObject controls, bool flying)
	{
		GameObject p = Obj(name, 0, 0, prefabs, "Player");
		p.AddComponent<Animator>();
		Body(p, false);
		Box(p, 0.8f, 1);
		// At x ±0.3 and y -0.5, the two checks sit at the ends of the bottom edge of the 0.8 by 1
		// box.
		GameObject check1 = Obj("GroundCheck1", -0.3f, -0.5f, p.transform), check2 = Obj("GroundCheck2", 0.3f, -0.5f, p.transform);
		foreach (string child in new[] { "Particle", "BonusLight", "BaseLight" }) Obj(child, 0, 0, p.transform).SetActive(false);
		var control = p.AddComponent<PlayerControl>();
		control.controls = controls;
		control.groundCheck1 = check1.transform;
		control.groundCheck2 = check2.transform;
		// Each mask has one bit: 1 shifted by the layer number. With the Layers table, Ground is
		// 10, so its mask is 1024, and Platform, 11, gives 2048.
		control.whatIsGround = 1 << LayerMask.NameToLayer("Ground");
		control.whatIsPlatform = 1 << LayerMask.NameToLayer("Platform");
		control.whatIsDamage = 1 << LayerMask.NameToLayer("Damage");
		control.whatIsFatalDamage = 1 << LayerMask.NameToLayer("FatalDamage");
		control.jumpSound = a.Clip("jump");
		control.dropSound = a.Clip("drop");
		control.deathSound = a.Clip("death");
		control.lifeSound = a.Clip("life");
		control.controlEnabled = flying;
		var runes = p.AddComponent<Runes>();
		runes.texRuneImmortal = a.Texture("immortal");
		runes.texRuneSpeed = a.Texture("speed");
		runes.texRunePower = a.Texture("power");
		runes.texRuneSlow = a.Texture("slow");
		runes.texRuneReach = a.Texture("reach");
		runes.texRuneLight = a.Texture("light");
		runes.texRuneLife = a.Texture("life");
		return p;
	}

	/// <summary>What a layout needs to put its objects in.</summary>
	class Kit
	{
		public Assets a;
		/// <summary>
		/// Level fills these fields before any layout method runs. The methods below and the
		/// layouts read scoreText, fruits, borders and flyingPlayer.
		/// </summary>
		public Transform prefabs, fruits, borders;
		public GameObject scoreText, player, flyingPlayer;

		public void Fruit(string name, float x, float y)
		{
			// Every fruit goes under the Fruits object, which is the parent ScoreAndControls
			// receives as fruitsLayer.
			GameObject g = Obj(name, x, y, fruits);
			Box(g, 0.6f, 0.6f);
			var fruit = g.AddComponent<EatFruit>();
			fruit.scoreText = scoreText.transform;
			fruit.sound1 = a.Clip("fruit1");
			fruit.sound2 = a.Clip("fruit2");
			fruit.sound3 = a.Clip("fruit3");
		}

		/// <summary>
		/// With no parent, the rune stands at the scene root. Its text is the upper-cased name, so
		/// SkyLife shows SKYLIFE.
		/// </summary>
		public EatRune Rune(string name, float x, float y, float time, float value, Transform parent = null)
		{
			GameObject g = Obj(name, x, y, parent);
			Box(g, 0.6f, 0.6f);
			var rune = g.AddComponent<EatRune>();
			rune.scoreText = scoreText.transform;
			rune.runeTime = time;
			rune.runeValue = value;
			rune.runeText = name.ToUpper();
			rune.sound = a.Clip("rune");
			return rune;
		}

		/// <summary>
		/// A null layer leaves the object on layer 0, Default.
		/// </summary>
		public GameObject Thing(string name, float x, float y, float width, float height, string layer = null, bool trigger = false)
		{
			GameObject g = Obj(name, x, y, null, layer);
			Box(g, width, height, trigger);
			return g;
		}

		public AudioSource Audio(GameObject g) { return g.AddComponent<AudioSource>(); }
	}

	static void Meadow(Kit k, int part)
	{
		// Fruits stand at x 2, 3 and 4.
		for (int i = 1; i <= 3; i++) k.Fruit("Fruit" + i, 1 + i, 0.6f);
		GameObject bonus = k.Thing("BonusPart", 5, 0.6f, 0.6f, 0.6f);
		var eat = bonus.AddComponent<EatBonusPart>();
		eat.scoreText = k.scoreText.transform;
		eat.partNumber = part;
		eat.sound = k.a.Clip("bonus");
		k.Thing("Spike", -2.5f, 0.6f, 0.5f, 1, "Damage");

		GameObject birdObject = Obj("Bird", 0, 6);
		birdObject.AddComponent<Animator>();
		var bird = birdObject.AddComponent<RandomAnimation>();
		bird.minTime = 0.5f;
		bird.maxTime = 1;
		GameObject fish = Obj("Fish", -8, -6);
		Body(fish);
		var jumps = fish.AddComponent<MovePlatformY>();
		jumps.distance = 1;
		jumps.moveUp = true;
		fish.AddComponent<FlipObject>();
		GameObject clouds = Obj("Clouds", 0, 4);
		// The Renderer's size is the drawn extent its bounds report: here 40 by 4 units, scaled by
		// the transform.
		clouds.AddComponent<Renderer>().size = new Vector2(40, 4);
		var scroll = clouds.AddComponent<ScrollBackground>();
		scroll.speed = 0.1f;
		scroll.borders = k.borders;
		GameObject hills = Obj("Hills", 0, 1);
		hills.AddComponent<Renderer>().size = new Vector2(30, 4);
		scroll = hills.AddComponent<ScrollBackground>();
		scroll.scrollByTime = false;
		scroll.borders = k.borders;
	}

	static void Runes(Kit k)
	{
		k.Rune("Reach", 1.5f, 0.6f, 10, 2).ReachRune = true;
		k.Rune("Light", 2.5f, 0.6f, 1, 1).LightRune = true;
		k.Fruit("Fruit1", 5, 0.6f);
		// This rune lives at (0, 0) under the hidden holder. The trigger at x 7 gets it as Rune
		// and gets RuneSpawn at x 11 as Spawn. Its time 3 and value 0.5 go with all six rune kinds
		// it carries.
		EatRune magic = k.Rune("MagicRune", 0, 0, 3, 0.5f, k.prefabs);
		magic.ImmortalRune = magic.SpeedRune = magic.PowerRune = magic.SlowRune = magic.ReachRune = magic.LightRune = true;
		var spawner = k.Thing("RuneTrigger", 7, 0.6f, 0.5f, 2, null, true).AddComponent<SpawnRune>();
		spawner.Rune = magic.gameObject;
		spawner.Spawn = Obj("RuneSpawn", 11, 0.6f).transform;

		k.Rune("Life", -1.5f, 0.6f, 20, 1).LifeRune = true;
		k.Thing("Spike", -3, 0.6f, 0.5f, 1, "Damage");
		k.Rune("SkyLife", 0, 3, 20, 1).LifeRune = true;
		k.Thing("Lava", 0, 5, 2, 0.5f, "FatalDamage");
	}

	static void Platforms(Kit k)
	{
		k.Fruit("Fruit1", -2.5f, 0.6f);
		// The 2 by 0.6 plank at y -0.2 has its top at 0.1. That is exactly the bottom of a 1-tall
		// player box centred at the start height, 0.6 - 0.5.
		k.Thing("Plank", 0, -0.2f, 2, 0.6f, "Platform");
		k.Thing("OneWay", 0, 2.5f, 2, 0.3f, "Platform").AddComponent<WisePlatformLite>();
		var ceiling = k.Thing("Ceiling", 0, 5.5f, 2, 0.5f).AddComponent<RemoveAllForces>();
		ceiling.force = new Vector2(0, -2);

		// The row at x 4, 9, 12, 15 and 18 is made of platforms 2 wide with their tops at y 0.2,
		// each with one behaviour. The mover, sinker and crumble get a kinematic body.
		GameObject mover = k.Thing("Mover", 4, -0.1f, 2, 0.6f, "Ground");
		Body(mover);
		var x = mover.AddComponent<MovePlatformX>();
		x.maxSpeed = 1;
		x.distance = 2;
		x.delayTime = 0.5f;
		x.moveRight = true;
		GameObject sinker = k.Thing("Sinker", 9, -0.1f, 2, 0.6f, "Ground");
		Body(sinker);
		sinker.AddComponent<DropPlatform>();
		GameObject crumble = k.Thing("Crumble", 12, -0.1f, 2, 0.6f, "Ground");
		Body(crumble);
		crumble.AddComponent<DestroyPlatform>();
		GameObject ghost = k.Thing("Ghost", 15, -0.1f, 2, 0.6f, "Ground");
		ghost.AddComponent<SpriteRenderer>();
		ghost.AddComponent<InvisiblePlatform>().image = k.a.Sprite("ghost");
		k.Thing("Ice", 18, -0.1f, 2, 0.6f, "Ground").AddComponent<IcePhysics>();

		GameObject lift = k.Thing("Lift", 21, -3, 2, 0.6f, "Ground");
		Body(lift);
		k.Audio(lift);
		var y = lift.AddComponent<MovePlatformY>();
		y.distance = 1;
		y.delayTime = 0.2f;
		y.moveUp = true;
		y.soundUp = k.a.Clip("platform_up");
		y.soundDown = k.a.Clip("platform_down");
		GameObject elevator = k.Thing("Elevator", 27, -5, 2, 0.6f, "Ground");
		Body(elevator);
		var still = elevator.AddComponent<MovePlatformY>();
		// The elevator's own mover gets maxSpeed 0. The LiftSwitch trigger at x 24 holds the
		// elevator's transform as form, with posY -1 and speed 3.
		still.maxSpeed = 0;
		var lever = k.Thing("LiftSwitch", 24, 0.6f, 0.5f, 2, null, true).AddComponent<MoveObject>();
		lever.form = elevator.transform;
		lever.posY = -1;
		lever.speed = 3;
	}

	static void Patrol(Kit k)
	{
		k.Fruit("Fruit1", 2, 0.6f);
		// The shot prototype is a dynamic body on the Damage layer under the hidden holder; the
		// raptor's EnemyControl gets it as Shot.
		GameObject shot = Obj("Shot", 0, 0, k.prefabs, "Damage");
		Body(shot, false);
		Box(shot, 0.3f, 0.3f);
		shot.AddComponent<DestroyShot>().destroyOnCollision = true;
		k.Thing("Rock", 3, 3, 0.5f, 2, "Ground");

		GameObject raptor = Enemy(k, "Raptor", 8, 3);
		// This child is also named Shot and sits one unit left of the raptor. Because it is
		// active, the host's "look Shot" finds it before the hidden prototype.
		Obj("Shot", -1, 0, raptor.transform);
		var control = raptor.AddComponent<EnemyControl>();
		control.maxSpeed = 1;
		control.distance = 3;
		control.fireDelay = 1;
		control.fireTime = 0.5f;
		control.shotForce = 300;
		control.hasFire = true;
		control.Shot = shot;
		control.FireSound = k.a.Clip("fire");
		var beetle = Enemy(k, "Beetle", -6, 0.6f).AddComponent<EnemyControl>();
		beetle.maxSpeed = 1;
		beetle.distance = 2;
	}

	static GameObject Enemy(Kit k, string name, float x, float y)
	{
		// Every enemy gets a 0.8 by 1 box on the Damage layer, then a kinematic body, an Animator
		// and an AudioSource.
		GameObject enemy = k.Thing(name, x, y, 0.8f, 1, "Damage");
		Body(enemy);
		enemy.AddComponent<Animator>();
		k.Audio(enemy);
		return enemy;
	}

	static void Cannibals(Kit k)
	{
		k.Fruit("Fruit1", -1.5f, 0.6f);
		GameObject spear = Obj("Spear", 0, 0, k.prefabs, "Damage");
		Body(spear, false);
		Box(spear, 0.3f, 0.3f);
		var spearShot = spear.AddComponent<DestroyShot>();
		spearShot.delayTime = 3;
		spearShot.destroyOnCollision = true;
		k.Thing("CannibalGround", 11, -0.5f, 14, 1, "Ground");
		// The ledge spans x 29 to 33 with its top at y 19.5. Cannibal2 at y 20.1 has the bottom of
		// its 1-tall box at 19.6, just above the ledge.
		k.Thing("Ledge", 31, 19, 4, 1, "Ground");
		foreach (GameObject cannibal in new[] { Enemy(k, "Cannibal", 16, 0.6f), Enemy(k, "Cannibal2", 31, 20.1f) })
		{
			Obj("Eye", -0.5f, 0, cannibal.transform);
			var control = cannibal.AddComponent<CannibalControl>();
			control.player = 1 << LayerMask.NameToLayer("Player");
			control.ground = 1 << LayerMask.NameToLayer("Ground");
			// FindChild looks only at direct children by name, so each cannibal gets the Eye made
			// for it just above.
			control.eye = cannibal.transform.FindChild("Eye");
			control.shot = spear;
			control.shotForce = 300;
			control.See = k.a.Clip("see");
			control.Fire1 = k.a.Clip("spear1");
			control.Fire2 = k.a.Clip("spear2");
			control.Fire3 = k.a.Clip("spear3");
		}

		// Troll and Phantom have no collider. The Sensor and ScareZone triggers next to them hold
		// them as enemy and Enemy.
		GameObject troll = Obj("Troll", -4, 3);
		troll.AddComponent<Animator>();
		GameObject sensor = k.Thing("Sensor", -3, 0.6f, 0.5f, 2, null, true);
		k.Audio(sensor);
		var attack = sensor.AddComponent<AttackBySensor>();
		attack.enemy = troll;
		attack.AttackSound = k.a.Clip("attack");
		GameObject ghost = Obj("Phantom", -7, 3);
		ghost.AddComponent<Animator>();
		GameObject child = Obj("Child", 0, 0, ghost.transform);
		child.AddComponent<Animator>();
		child.SetActive(false);
		var scare = k.Thing("ScareZone", -6, 0.6f, 0.5f, 2, null, true).AddComponent<ScarePlayer>();
		scare.Enemy = ghost;
		scare.showTime = 1;
		scare.sound = k.a.Clip("scare");
	}

	static void Traps(Kit k)
	{
		k.Fruit("Fruit1", -1.5f, 0.6f);
		GameObject horn = k.Thing("Horn", 1.5f, 0.6f, 0.5f, 2, null, true);
		k.Audio(horn);
		horn.AddComponent<PlaySoundOnTouch>().sound = k.a.Clip("horn");

		GameObject bricks = Obj("Bricks", 3, 8);
		k.Audio(bricks);
		// Brick i sits at local x 1.2 i under Bricks at (3, 8), so at world x 3, 4.2, 5.4 and 6.6,
		// y 8. Each brick has a kinematic body but no collider.
		for (int i = 0; i < 4; i++) Body(Obj("Brick" + (i + 1), i * 1.2f, 0, bricks.transform));
		var sky = k.Thing("SkyTrap", 3, 0.6f, 0.5f, 2, null, true).AddComponent<BricksFromSky>();
		sky.blocks = bricks.transform;
		// The two bridge blocks at x 5 and 6 are Ground-layer boxes given to BricksFromSky as
		// ground1 and ground2.
		sky.ground1 = k.Thing("Bridge1", 5, -0.5f, 1, 1, "Ground");
		sky.ground2 = k.Thing("Bridge2", 6, -0.5f, 1, 1, "Ground");
		sky.sound1 = k.a.Clip("brick1");
		sky.sound2 = k.a.Clip("brick2");
		sky.sound3 = k.a.Clip("brick3");
		sky.sound4 = k.a.Clip("brick4");
		sky.sound5 = k.a.Clip("brick5");
		sky.sound6 = k.a.Clip("brick6");

		GameObject snow = Obj("SnowBlocks", 10, 5);
		for (int i = 0; i < 3; i++) Body(Obj("Snow" + (i + 1), i * 1.2f, 0, snow.transform));
		var wall = k.Thing("SnowTrigger", 8, 0.6f, 0.5f, 2, null, true).AddComponent<SnowWall>();
		wall.Bricks = snow.transform;
		wall.sound = k.a.Clip("snow");
		GameObject walls = Obj("SecretWalls", 14, 5);
		for (int i = 0; i < 2; i++) Body(Obj("Wall" + (i + 1), i * 1.2f, 0, walls.transform));
		k.Thing("SecretTrigger", 12, 0.6f, 0.5f, 2, null, true).AddComponent<OpenSecret>().walls = walls.transform;

		// The stone prototype, a dynamic body with a 0.5 box under the hidden holder, is given to
		// the volcano's Spawner with spawnDelay 1 and force (0, -200).
		GameObject stone = Obj("Stone", 0, 0, k.prefabs);
		Body(stone, false);
		Box(stone, 0.5f, 0.5f);
		GameObject volcano = Obj("Volcano", 20, 6);
		k.Audio(volcano);
		var spawner = volcano.AddComponent<Spawner>();
		spawner.spawnObject = stone;
		spawner.spawnDelay = 1;
		spawner.force = new Vector2(0, -200);
		spawner.Fire1 = k.a.Clip("rumble1");
		spawner.Fire2 = k.a.Clip("rumble2");
		spawner.Fire3 = k.a.Clip("rumble3");
		k.Thing("LavaPool", 20, -0.5f, 2, 1).AddComponent<DestroyOnTouch>();

		GameObject trampoline = k.Thing("Trampoline", -3, 0.6f, 1, 1);
		trampoline.AddComponent<Animator>();
		var jump = trampoline.AddComponent<SuperJump>();
		jump.Fire1 = k.a.Clip("boing1");
		jump.Fire2 = k.a.Clip("boing2");
		jump.Fire3 = k.a.Clip("boing3");
		var net = k.Thing("Net", 0, 4, 2, 0.5f).AddComponent<RemoveAllForces>();
		net.sound = k.a.Clip("net");
	}

	static void Cave(Kit k)
	{
		k.Fruit("Fruit1", 1.5f, 0.6f);
		var cave = k.Thing("CaveMouth", 3, 0.6f, 0.5f, 2, null, true).AddComponent<CaveEnter>();
		cave.caveExit = Obj("CaveExit", 20, -10).transform;
		cave.musicVolume = 0.3f;

		GameObject glider = k.Thing("Glider", -3, 0.6f, 1, 0.5f);
		Body(glider);
		glider.AddComponent<GliderControl>().player = k.flyingPlayer;
		// The launched glider's prototype is on the Glider layer, which the host set to ignore
		// collisions with every layer.
		GameObject launched = Obj("LaunchedGlider", 0, 0, k.prefabs, "Glider");
		Body(launched, false);
		Box(launched, 1, 0.5f);
		var landing = k.Thing("Landing", -12, 0.6f, 0.5f, 4, null, true).AddComponent<GliderDestroy>();
		// Landing, at x -12, holds the walking player and the launched-glider prototype.
		landing.player = k.player;
		landing.glider = launched;
	}
}
