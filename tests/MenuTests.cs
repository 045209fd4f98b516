/*
 * Checks the start-up screen, the menu and its sub-screens: intro, encyclopedia, about, sound and
 * exit. Each test starts the host, sends clicks, keys and touches, then reads the loaded scene
 * name, the GUI records and the sound lines in the output. Settings are saved before ToMenu so
 * that the menu picks them up when it starts.
 */
using UnityEngine;
using Xunit;

/// <summary>The start-up screen and the menu.</summary>
public class MenuTests : Game
{
	[Fact]
	public void StartUpScreenCountsToHundredThenWaitsForATouch()
	{
		Start();
		// After 100 frames the counter shows 50%, about two frames per percent, so 100% comes near
		// frame 200; ToMenu waits 212 frames for this reason. A mouse press before then neither
		// shows the prompt nor leaves the screen.
		Run("frames 100", "mousedown", "frames 1");
		Assert.Contains(":50%", Drawn("label"));
		Assert.DoesNotContain(":Touch to continue", Drawn("label"));
		Run("frames 120");
		Assert.Contains(":100%", Drawn("label"));
		Assert.Contains(":Touch to continue", Drawn("label"));
		Assert.Equal("Start", Application.loadedLevelName);
		// The touch is sent after switching to Android, and it takes Start to Menu.
		Run("platform Android", "touch 10 10 Began", "frames 1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void MenuReadsTheSettingsAndSizesTheSkins()
	{
		Save("PrehistoricStory_SoundOff", 1);
		Save("CurrentLevel", 4);
		ToMenu("Android");
		// The expected sizes scale with the screen height of 720: the map menu width is 0.444 of
		// it, and the victory window width is 0.65 of it times 1.790356.
		Assert.True(Constants.isPlatformGame);
		Assert.False(Constants.soundOn);
		Assert.True(AudioListener.pause);
		Assert.Equal(53, Constants.ScoreSkin.box.fontSize);
		Assert.Equal(720 * 0.444f, Constants.mapMenuW, 3);
		Assert.Equal(720 * 0.65f * 1.790356f, Constants.VictorySkin.window.fixedWidth, 3);
		Assert.Equal(4, Constants.currentLevel);
		// Levels holds 22 entries, the bonus level at index 0 followed by levels 1 to 21.
		Assert.Equal(22, Constants.Levels.Count);
		// Because sound was saved as off, the toggle is drawn as buttonSoundOff.
		Assert.Equal(new[] { "buttonPlay:", "buttonPedia:", "buttonExit:", "buttonAbout:", "buttonSoundOff:" }, Drawn("button"));
	}

	[Fact]
	public void PlayOpensTheIntroFirstAndTheMapOnceItWasSeen()
	{
		ToMenu();
		Run("click buttonPlay", "frames 1");
		Assert.Equal("Intro", Application.loadedLevelName);
		Save("isShowIntro", 1);
		ToMenu();
		Run("click buttonPlay", "frames 1");
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void IntroNextOrEscapeOpensTheMapAndSavesThatItWasSeen()
	{
		foreach (string leave in new[] { "click buttonNext", "key Escape" })
		{
			// isShowIntro is reset on each pass so that both Next and Escape start from an intro
			// not yet seen.
			Save("isShowIntro", 0);
			ToMenu();
			Run("click buttonPlay", "frames 1", leave, "frames 1");
			Assert.Equal("Map", Application.loadedLevelName);
			Assert.Equal(1, PlayerPrefs.GetInt("isShowIntro"));
		}
	}

	[Fact]
	public void SoundToggleIsSavedAndMutesTheGame()
	{
		ToMenu();
		Run("click buttonSoundOn", "frames 2");
		// The toggle writes exactly one click. Later in level 1, three fruits are collected, yet
		// no further click and no fruit sound is written, so the saved setting carries into play.
		Assert.Equal(1, Heard("click"));
		Assert.Equal(1, PlayerPrefs.GetInt("PrehistoricStory_SoundOff"));
		Assert.Contains("buttonSoundOff:", Drawn("button"));
		ToLevel(1);
		Run("axis Horizontal 1", "frames 50");
		Assert.Equal(3, Camera.main.GetComponent<ScoreAndControls>().collectedFruits);
		Assert.Equal(1, Heard("click"));
		Assert.Equal(0, Heard("fruit1") + Heard("fruit2") + Heard("fruit3"));
	}

	[Fact]
	public void EncyclopediaPagesThroughTheMonstersInBothLanguages()
	{
		ToMenu();
		Run("click buttonPedia", "frames 2");
		Assert.Equal(new[] { "MonsterName:Raptor", "MonsterDescription:Fast and hungry, it patrols the hills." }, Drawn("box"));
		Assert.DoesNotContain("ButtonLeft:", Drawn("button"));
		// The first page draws no ButtonLeft. Two steps right reach the Troll, where ButtonRight
		// is not drawn.
		Run("click ButtonRight", "frames 2", "click ButtonRight", "frames 2");
		Assert.Contains("MonsterName:Troll", Drawn("box"));
		Assert.DoesNotContain("ButtonRight:", Drawn("button"));
		// After one step back, ButtonLangENG switches the text, and the name shows in Russian.
		Run("click ButtonLeft", "click ButtonLangENG", "frames 2");
		Assert.Contains("MonsterName:Людоед", Drawn("box"));
		Run("click ButtonReturn", "frames 2");
		Assert.Contains("buttonPlay:", Drawn("button"));
		Assert.True(GameObject.Find("MainMenuBlock"));
	}

	[Fact]
	public void AboutShowsItsBlockAndReturnOrEscapeGoesBack()
	{
		ToMenu();
		Run("click buttonAbout", "frames 2");
		Assert.True(GameObject.Find("AboutMenuBlock"));
		Assert.Equal(new[] { "buttonReturnAbout:" }, Drawn("button"));
		Run("click ButtonReturnAbout", "frames 2");
		Assert.Contains("buttonPlay:", Drawn("button"));
		// Escape closes the about block just as ButtonReturnAbout does.
		Run("click buttonAbout", "frames 2", "key Escape", "frames 2");
		Assert.False(GameObject.Find("AboutMenuBlock"));
		Assert.Contains("buttonPlay:", Drawn("button"));
	}

	[Fact]
	public void ExitQuits()
	{
		ToMenu();
		Run("click buttonExit", "frames 5");
		Assert.True(Engine.quit);
		// The last output line is the quit written by the host.
		Assert.EndsWith("quit", Said.Trim());
	}

	[Fact]
	public void FinishedGameShowsTheTotalScoreAndTheFamily()
	{
		Save("CurrentLevel", 22);
		Save("Level0_score", 50);
		Save("Level1_score", 100);
		Save("Level21_score", 7);
		ToMenu();
		// The total adds every saved level score, 50 + 100 + 7 = 157, padded to eight digits.
		// CurrentLevel 22 marks the game as finished, so Family is shown.
		Assert.Contains("box:SCORE: 00000157", Drawn("label"));
		Assert.True(GameObject.Find("Family"));
	}
}
