/*
 * Checks the rules that play rests on. It calls Constants directly for saving, naming and totals,
 * and plays levels to check the camera borders, the life and light runes, the victory window's
 * routes and Escape on phones. Output builds up across the restarts within a test, so sound and
 * scene counts include earlier runs.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that play rests on.</summary>
public class RuleTests : Game
{
	static PlayerControl Control { get { return Player.GetComponent<PlayerControl>(); } }

	[Fact]
	public void SavingKeepsOnlyABetterScoreAndMovesProgressOnlyFromTheFurthestLevel()
	{
		Start();
		Constants.currentLevel = 3;
		Constants.loadLevelName = "Level2";
		Constants.loadLevelNumber = 2;
		// These three saves are for level 2 while CurrentLevel is 3. A score of 500 is stored; an
		// equal 500 and a lower 400 change neither the time nor the percent; CurrentLevel stays
		// unsaved.
		Constants.SaveLevelData("01:00", 500, 50);
		Constants.SaveLevelData("00:30", 500, 90);
		Constants.SaveLevelData("00:20", 400, 100);
		Assert.Equal(500, PlayerPrefs.GetInt("Level2_score"));
		Assert.Equal("01:00", PlayerPrefs.GetString("Level2_time"));
		Assert.Equal(50, PlayerPrefs.GetInt("Level2_percent"));
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevel"));
		Constants.loadLevelName = "Level3";
		Constants.loadLevelNumber = 3;
		// Saving level 3, the furthest level reached, moves CurrentLevel to 4.
		Constants.SaveLevelData("02:00", 10, 5);
		Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevel"));
		Constants.loadLevelName = "Level0";
		Constants.loadLevelNumber = 0;
		// Level0 keeps the time 01:00 rather than 00:17, sets bonusCompleted and leaves
		// currentLevel at 4.
		Constants.SaveLevelData("00:17", 70, 100);
		Assert.Equal("01:00", PlayerPrefs.GetString("Level0_time"));
		Assert.True(Constants.bonusCompleted);
		Assert.Equal(4, Constants.currentLevel);
	}

	[Fact]
	public void LevelsAreSevenWorldsOfThreeStages()
	{
		Save("Level0_score", 100);
		Save("Level6_score", 6);
		Save("Level21_score", 21);
		Save("Level22_score", 1000);
		Start();
		// Level n is named world (n-1)/3+1, stage (n-1)%3+1, so 6 gives 2-3 and 21 gives 7-3. The
		// total is 100 + 6 + 21 = 127; the Level22 score is not counted.
		Constants.LoadData();
		Assert.Equal("BONUS LEVEL", Constants.Levels[0].name);
		Assert.Equal("LEVEL 2-3", Constants.Levels[6].name);
		Assert.Equal(6, Constants.Levels[6].score);
		Assert.Equal("LEVEL 7-3", Constants.Levels[21].name);
		Assert.Equal(127, Constants.GetTotalScore());
	}

	[Fact]
	public void CameraStaysInsideTheBorders()
	{
		ToLevel(3);
		WalkTo(25);
		// The camera stops at the right border, 30 - 8.8889 = 21.1111, and stays at y 2.
		Assert.Equal(30 - 8.8889f, Camera.main.transform.position.x, 3);
		Assert.Equal(2, Camera.main.transform.position.y);
	}

	[Fact]
	public void LifeRuneSavesOnceAndFatalDamageAlwaysKills()
	{
		ToLevel(2);
		// The life rune absorbs the first hit: life plays, the player turns immortal, hasLife
		// clears and time keeps running. A hit 150 frames later kills.
		WalkTo(-2.6f);
		Run("frames 2");
		Assert.Equal(1, Heard("life"));
		Assert.Equal("ImmortalPlayer", LayerMask.layerNames[Player.layer]);
		Assert.False(Player.GetComponent<Runes>().hasLife);
		Assert.Equal(1, Time.timeScale);
		Run("frames 150");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Heard("death"));
		ToLevel(2);
		// After the restart, the jump's damage kills despite hasLife: life stays at 1 and death
		// reaches 2.
		Run("button Jump", "frames 40");
		Assert.True(Player.GetComponent<Runes>().hasLife);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Heard("life"));
		Assert.Equal(2, Heard("death"));
	}

	[Fact]
	public void LightRuneEndingKeepsTheReachValueAndSixIconsAreCentred()
	{
		ToLevel(2);
		WalkTo(2.8f);
		Runes runes = Player.GetComponent<Runes>();
		Assert.True(runes.hasReach && runes.hasLight);
		// When the light ends, reach stays at 2.
		Run("frames 60");
		Assert.False(runes.hasLight);
		Assert.Equal(2, runes.runeReachValue);
		WalkTo(4.7f);
		Assert.Equal(200, Camera.main.GetComponent<ScoreAndControls>().totalScore);
		WalkTo(8);
		Run("frames 60");
		WalkTo(11);
		Run("frames 2");
		Assert.Equal(6, Drawn("texture").Length);
		// Six icons span 6*64 + 5*4 = 404 pixels: 640 - 202 = 438, the same as 640 - 3*64 - 2.5*4.
		Assert.Equal(640 - 3 * 64 - 2.5f * 4, GUI.drawn.Find(r => r.kind == "texture").rect.x, 3);
	}

	[Fact]
	public void VictoryWindowReplaysFromSpawnOpensTheMapAndTheLastLevelLeadsToTheOutro()
	{
		ToLevel(1);
		// Back on the victory window replays level 1 from its spawn, and the Map button leads to
		// Map.
		Run("axis Horizontal 1", "frames 130", "axis Horizontal 0", "frames 110", "click ButtonBack", "frames 3");
		Assert.Equal(2, Said.Split("scene: Level1").Length - 1);
		Assert.Equal(new Vector3(0, 0.6f, 0), GameObject.Find("Player(Clone)").transform.position);
		Run("frames 200", "axis Horizontal 1", "frames 130", "frames 110", "click ButtonMap", "frames 2");
		Assert.Equal("Map", Application.loadedLevelName);
		ToLevel(21);
		// Next after level 21 opens Outro and saves CurrentLevel 22. Outro lasts between 1990 and
		// 2010 frames, then opens Map and saves isShowOutro 1.
		Run("axis Horizontal 1", "frames 80", "frames 110", "click ButtonNext", "frames 2");
		Assert.Equal("Outro", Application.loadedLevelName);
		Assert.Equal(22, PlayerPrefs.GetInt("CurrentLevel"));
		Run("frames 1990");
		Assert.Equal("Outro", Application.loadedLevelName);
		Run("frames 20");
		Assert.Equal("Map", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("isShowOutro"));
	}

	[Fact]
	public void EscapePausesOnPhones()
	{
		ToLevel(1, "Android");
		// On Android, Escape opens the pause window, and Next resumes.
		Run("key Escape", "frames 2", "keyup Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("ButtonNext:", Drawn("button"));
		Run("click ButtonNext", "frames 2");
		Assert.Equal(1, Time.timeScale);
	}
}
