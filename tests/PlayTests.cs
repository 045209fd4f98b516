/*
 * Plays levels through input commands and checks what results: the spawn, camera and HUD, walking
 * and jumping, platforms, touch buttons, fruit, runes and bonus parts. It also covers failure,
 * checkpoints, victory saving, the timed bonus level and pause. Control and Score look the
 * player's PlayerControl and the camera's ScoreAndControls up afresh on each use, so they stay
 * valid after a restart or a scene load. Many checks count sound lines or scene lines in the
 * output, which builds up across the restarts within one test.
 */
using UnityEngine;
using Xunit;

/// <summary>Playing a level.</summary>
public class PlayTests : Game
{
	static PlayerControl Control { get { return Player.GetComponent<PlayerControl>(); } }
	static ScoreAndControls Score { get { return Camera.main.GetComponent<ScoreAndControls>(); } }

	[Fact]
	public void LevelStartSpawnsThePlayerAndTheCameraFollowsIt()
	{
		// With started false, the player waits at 0,0.6 as Constants.player. StartText stays shown
		// and controls stay off until about 200 frames have passed.
		ToLevel(1, started: false);
		Assert.Equal(new Vector3(0, 0.6f, 0), Player.transform.position);
		Assert.True(Constants.player == Player);
		Run("frames 195");
		Assert.True(Find("StartText").GetComponent<GUIText>() && !Control.controlEnabled);
		Run("frames 5");
		Assert.False(Find("StartText").GetComponent<GUIText>());
		Assert.True(Control.controlEnabled);
		// HUD label 0 is the score and label 5 is the clock.
		Assert.Equal(new[] { "box:00000000", "box:00:00" }, new[] { Drawn("label")[0], Drawn("label")[5] });
		Run("axis Horizontal 1", "frames 40", "axis Horizontal 0", "frames 20");
		// After walking, the camera x matches the player's, and the clock shows 00:01.
		Assert.Equal(Player.transform.position.x, Camera.main.transform.position.x, 3);
		Assert.Contains("box:00:01", Drawn("label"));
	}

	[Fact]
	public void WalkMovesAndTurnsThePlayerAndIdleStartsTheWaitAnimation()
	{
		ToLevel(1);
		Run("axis Horizontal -1", "frames 10");
		// Walking left sets the velocity to -4 and the x scale to -1, and walking right flips the
		// scale back within two frames. Standing idle for 240 frames does not yet set isWaiting;
		// 20 frames more does.
		Assert.Equal(new Vector2(-4, 0), Player.rigidbody2D.velocity);
		Assert.Equal(-1, Player.transform.localScale.x);
		Run("axis Horizontal 1", "frames 2");
		Assert.Equal(1, Player.transform.localScale.x);
		Run("axis Horizontal 0", "frames 240");
		Assert.False(Player.GetComponent<Animator>().GetBool("isWaiting"));
		Run("frames 20");
		Assert.True(Player.GetComponent<Animator>().GetBool("isWaiting"));
	}

	[Fact]
	public void JumpWorksOnlyOnTheGround()
	{
		ToLevel(1);
		Run("button Jump", "frames 2");
		// On the ground, Jump gives a vertical speed of 12 and one jump sound. A second Jump, 10
		// frames later, plays no sound, and the speed is still 12.
		Assert.Equal(12, Player.rigidbody2D.velocity.y, 3);
		Assert.Equal(1, Heard("jump"));
		Run("frames 10", "button Jump", "frames 1");
		Assert.Equal(1, Heard("jump"));
		Assert.Equal(12, Player.rigidbody2D.velocity.y, 3);
	}

	[Fact]
	public void DropMakesThePlatformATriggerAndAOneWayPlatformIsSolidOnlyWhenNotRising()
	{
		ToLevel(3);
		// Drop turns Plank into a trigger. OneWay stays a trigger while the player rises, and
		// becomes solid again once the player falls at -2.
		Run("button Drop", "frames 1");
		Assert.True(GameObject.Find("Plank").collider2D.isTrigger);
		Run("button Jump", "frames 8");
		Assert.True(Player.rigidbody2D.velocity.y > 0);
		Assert.True(GameObject.Find("OneWay").collider2D.isTrigger);
		Run("frames 32");
		Assert.Equal(-2, Player.rigidbody2D.velocity.y);
		Assert.False(GameObject.Find("OneWay").collider2D.isTrigger);
	}

	[Fact]
	public void TouchButtonsWalkJumpAndDropThePlayer()
	{
		ToLevel(3, "Android");
		GUITexture right = GameObject.Find("ButtonRight").guiTexture;
		// On Android the right button is 153.6 pixels wide at x 0.18. Touches at 1170,80 and
		// 1170,270 drop and jump, and 300,80 walks at 4 until that touch ends.
		Assert.Equal(153.6f, right.pixelInset.width, 3);
		Assert.Equal(0.18f, right.transform.position.x, 3);
		Run("touch 1170 80 Began", "frames 1");
		Assert.True(GameObject.Find("Plank").collider2D.isTrigger);
		Run("touch 1170 270 Began", "frames 1");
		Assert.Equal(1, Heard("jump"));
		Run("touch 300 80 Began", "frames 2");
		Assert.Equal(4, Player.rigidbody2D.velocity.x);
		Run("touch 300 80 Ended", "frames 2");
		Assert.Equal(0, Player.rigidbody2D.velocity.x);
		Assert.DoesNotContain("error", Said);
	}

	[Fact]
	public void FruitAddsItsScoreAndShowsAFloatingText()
	{
		ToLevel(1);
		Run("axis Horizontal 1", "frames 20");
		// One fruit adds 100 to the score and shows a floating 100, which is gone 45 frames later.
		Assert.Equal(100, Score.totalScore);
		Assert.Equal(1, Score.collectedFruits);
		Assert.Equal("100", GameObject.Find("ScoreText(Clone)").transform.GetChild(0).GetComponent<TextMesh>().text);
		Assert.Contains("sound: fruit", Said);
		Run("axis Horizontal 0", "frames 45");
		Assert.False(GameObject.Find("ScoreText(Clone)"));
	}

	[Fact]
	public void RunesGrantTheirPowersForTheirTimeAndTheHudCentresThem()
	{
		ToLevel(2);
		Runes runes = Player.GetComponent<Runes>();
		// This walk collects every rune in level 2. Their effects: the ImmortalPlayer layer, max
		// speed 4 becomes 2, jump force 600 becomes 300, time scale 0.5, reach 0.5, and the light
		// is on.
		Run("axis Horizontal -1", "frames 15", "axis Horizontal 1", "frames 125", "axis Horizontal 0", "frames 60", "axis Horizontal 1", "frames 30", "axis Horizontal 0");
		Assert.True(runes.hasLife && runes.hasImmortal && runes.hasSpeed && runes.hasPower && runes.hasSlow && runes.hasReach && runes.hasLight);
		Assert.Equal("ImmortalPlayer", LayerMask.layerNames[Player.layer]);
		Assert.Equal(2, Control.maxSpeed);
		Assert.Equal(300, Control.jumpForce);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(0.5f, runes.runeReachValue);
		Assert.True(Player.transform.FindChild("BonusLight").gameObject.activeSelf);
		Run("frames 1");
		Assert.Equal(7, Drawn("texture").Length);
		// Seven 64-pixel icons spaced 4 apart span 472 pixels, centred on 640: 640 - 236 = 404,
		// the same as 640 - 3*64 - 3*4 - 32.
		Assert.Equal(640 - 3 * 64 - 3 * 4 - 32, GUI.drawn.Find(r => r.kind == "texture").rect.x, 3);
		Run("frames 320");
		// After 320 frames every timed effect has ended and each value is back to normal; hasLife
		// is not checked.
		Assert.False(runes.hasImmortal || runes.hasSpeed || runes.hasPower || runes.hasSlow || runes.hasReach || runes.hasLight);
		Assert.Equal("Player", LayerMask.layerNames[Player.layer]);
		Assert.Equal(4, Control.maxSpeed);
		Assert.Equal(600, Control.jumpForce);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, runes.runeReachValue);
		Assert.False(Player.transform.FindChild("BonusLight").gameObject.activeSelf);
	}

	[Fact]
	public void BonusPartShowsItsNumberAndIsSavedOnVictoryAlsoInALevelWithoutFruits()
	{
		ToLevel(1);
		// Hiding Fruits and zeroing totalFruits leaves the level with no fruit, and the window
		// then shows 0%.
		Find("Fruits").SetActive(false);
		Score.totalFruits = 0;
		Run("axis Horizontal 1", "frames 60");
		Assert.Equal(1, Score.bonusPartNumber);
		Assert.Contains(Engine.objects, o => o.GetComponent<TextMesh>() != null && o.GetComponent<TextMesh>().text == "BONUS PART 1!");
		// The part is not saved when collected, only on victory 70 frames later, along with
		// CurrentLevel 2.
		Assert.Equal(0, PlayerPrefs.GetInt("BonusPart_1"));
		Run("frames 70");
		Assert.Equal(1, PlayerPrefs.GetInt("BonusPart_1"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		Run("frames 110");
		Assert.Contains("BoxFruits:0%", Drawn("box"));
	}

	[Fact]
	public void DamageEndsTheLevelInFailureAndTheFailWindowRestartsOrOpensTheMap()
	{
		ToLevel(1);
		// Damage kills the player: spawnOnCheckpoint stays false, time stops, death plays once and
		// the music stops. The fail window shows time 00:04 and score 300.
		Run("axis Horizontal 1", "frames 90", "axis Horizontal -1", "frames 150");
		Assert.False(Constants.spawnOnCheckpoint);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Heard("death"));
		Assert.False(Camera.main.transform.FindChild("Music").GetComponent<AudioSource>().isPlaying);
		Run("frames 110");
		Assert.Equal(new[] { "BoxTime:00:04", "BoxScore:300" }, Drawn("box"));
		Run("click ButtonBack", "frames 2");
		// Two scene: Level1 lines mean ButtonBack loaded the level again.
		Assert.Equal(2, Said.Split("scene: Level1").Length - 1);
		Run("axis Horizontal -1", "frames 340", "click ButtonMap", "frames 2");
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void CheckpointSetsTheSpawnForARestartFromPauseButNotForAnEntryFromTheMap()
	{
		ToLevel(1);
		// About 90 frames of walking reach the checkpoint at x 7. A restart from pause spawns the
		// player there, while entering through the map and Go spawns at 0,0.6.
		Run("axis Horizontal 1", "frames 90", "axis Horizontal 0", "frames 1");
		Assert.True(GameObject.Find("Checkpoint").GetComponent<Animator>().GetBool("isON"));
		Assert.True(Constants.spawnOnCheckpoint);
		Run("button Pause", "frames 2", "click ButtonBack", "frames 3");
		Assert.Equal(new Vector3(7, 0.6f, 0), Player.transform.position);
		Run("button Pause", "frames 2", "click ButtonMap", "frames 2", "click buttonGo", "frames 4");
		Assert.Equal(new Vector3(0, 0.6f, 0), Player.transform.position);
	}

	[Fact]
	public void VictorySavesTheRecordAndNextOpensTheNextLevel()
	{
		ToLevel(1);
		// Victory saves score 300, percent 100 and the shown time, and moves CurrentLevel to 2.
		// The window's fruit figure reads 0% at first and 100% about 60 frames later.
		Run("axis Horizontal 1", "frames 130");
		Assert.Equal(300, PlayerPrefs.GetInt("Level1_score"));
		Assert.Equal(100, PlayerPrefs.GetInt("Level1_percent"));
		Assert.Equal(Score.showTime, PlayerPrefs.GetString("Level1_time"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
		Run("frames 105");
		Assert.Contains("BoxFruits:0%", Drawn("box"));
		Run("frames 60");
		Assert.Equal(new[] { "BoxFruits:100%", "BoxTime:" + Score.showTime, "BoxScore:300" }, Drawn("box"));
		Run("click ButtonNext", "frames 3");
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal(new Vector3(0, 0.6f, 0), Player.transform.position);
	}

	[Fact]
	public void TimedLevelCountsDownAndEndsAsAWin()
	{
		Save("isShowIntro", 1);
		ToMenu();
		// 640,216 selects the bonus level on this map. Its clock counts down from 00:59 and saves
		// nothing until 00:00, then saves score 500 and time 01:00.
		Run("click buttonPlay", "frames 2", "mouse 640 216", "mousedown", "frames 2", "click buttonGo", "frames 204");
		Assert.Equal("Level0", Application.loadedLevelName);
		Assert.Contains("box:00:59", Drawn("label"));
		Run("axis Horizontal 1", "frames 75", "axis Horizontal 0", "frames 2850");
		Assert.Contains("box:00:01", Drawn("label"));
		Assert.Equal(0, PlayerPrefs.GetInt("Level0_score"));
		Run("frames 100");
		Assert.Contains("box:00:00", Drawn("label"));
		Assert.Equal(500, PlayerPrefs.GetInt("Level0_score"));
		Assert.Equal("01:00", PlayerPrefs.GetString("Level0_time"));
	}

	[Fact]
	public void PauseFreezesTheGameUntilResumedAndMapLeaves()
	{
		ToLevel(1);
		// Pause holds the player still even with the axis held, stops time and audio, and draws
		// Back, Map and Next; Next resumes both.
		Run("axis Horizontal 1", "button Pause", "frames 1");
		float x = Player.transform.position.x;
		Run("frames 10");
		Assert.Equal(0, Time.timeScale);
		Assert.True(AudioListener.pause);
		Assert.Equal(x, Player.transform.position.x);
		Assert.Equal(new[] { "ButtonBack:", "ButtonMap:", "ButtonNext:" }, Drawn("button"));
		Run("click ButtonNext", "frames 10");
		Assert.Equal(1, Time.timeScale);
		Assert.False(AudioListener.pause);
		Assert.True(Player.transform.position.x > x);
		Run("button Pause", "frames 2", "click ButtonMap", "frames 2");
		Assert.Equal("Map", Application.loadedLevelName);
	}
}
