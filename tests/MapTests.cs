/*
 * Drives the level map through the shared Game helpers. Each test saves PlayerPrefs values, opens
 * the map from the menu, then reads animator flags, the MapButtons selection, the map's position
 * and the boxes in GUI.drawn. Values are saved before ToMap because the map reads them when it
 * opens; the bonus-part test saves again and reopens the map to see the change. Clicks are sent as
 * a screen position, a mouse press and a few frames.
 */
using UnityEngine;
using Xunit;

/// <summary>The level map.</summary>
public class MapTests : Game
{
	/// <summary>
	/// isShowIntro 1 makes Play skip the intro and open the map, as MenuTests checks; the two
	/// frames let the map load and draw.
	/// </summary>
	void ToMap() { Save("isShowIntro", 1); ToMenu(); Run("click buttonPlay", "frames 2"); }

	/// <summary>
	/// Each level on the map has a child named level and a child named button, and each child's
	/// animator carries the flags the tests read.
	/// </summary>
	static Animator Anim(string level, string child) { return GameObject.Find(level).transform.FindChild(child).GetComponent<Animator>(); }

	[Fact]
	public void MapMarksLevelsBySavedProgress()
	{
		// With CurrentLevel 3, level 1 counts as completed, level 3 is available, selected and not
		// completed, and level 4 is unavailable and inactive. A saved Level0 score marks the bonus
		// level completed.
		Save("CurrentLevel", 3);
		Save("Level0_score", 10);
		ToMap();
		Assert.True(Anim("Level1", "level").GetBool("isCompleted"));
		Assert.True(Anim("Level3", "level").GetBool("isAvailable"));
		Assert.False(Anim("Level3", "level").GetBool("isCompleted"));
		Assert.True(Anim("Level3", "button").GetBool("selected"));
		Assert.False(Anim("Level4", "level").GetBool("isAvailable"));
		Assert.False(Anim("Level4", "level").gameObject.activeSelf);
		Assert.True(GameObject.Find("BonusLevel").GetComponent<Animator>().GetBool("isCompleted"));
	}

	[Fact]
	public void ClickSelectsAnUnlockedLevelAndShowsItsRecord()
	{
		Save("CurrentLevel", 3);
		Save("Level2_score", 1234);
		Save("Level2_percent", 80);
		// This writes through PlayerPrefs directly, so it relies on PlayerPrefs.path having been
		// set by the Save calls above.
		PlayerPrefs.SetString("Level2_time", "01:02");
		ToMap();
		// 561,432 lands on level 2, whose box reads LEVEL 1-2: levels are named world-stage, three
		// stages to a world.
		Run("mouse 561 432", "mousedown", "frames 2");
		Assert.Equal(2, GameObject.Find("Map").GetComponent<MapButtons>().selectedLevel);
		Assert.Equal(new[] { "BoxLevel:LEVEL 1-2", "BoxPercent:80%", "BoxTimeScore:01:02", "BoxTimeScore:1234" }, Drawn("box"));
		// A click at another spot on the same row leaves the selection at 2.
		Run("mouse 798 432", "mousedown", "frames 2");
		Assert.Equal(2, GameObject.Find("Map").GetComponent<MapButtons>().selectedLevel);
		// 482,216 lands on the bonus level; nothing was saved for Level0, so its record fields are
		// empty.
		Run("mouse 482 216", "mousedown", "frames 2");
		Assert.Equal(new[] { "BoxLevel:BONUS LEVEL", "BoxPercent:", "BoxTimeScore:", "BoxTimeScore:" }, Drawn("box"));
	}

	[Fact]
	public void SidePanelHidesToAStripAndShowsAgain()
	{
		ToMap();
		// Hidden, the panel draws only the ButtonShow strip and no boxes. A second click brings
		// the boxes back, showing level 1 because no progress was saved.
		Run("click buttonShow", "frames 2");
		Assert.Equal(new[] { "ButtonShow:" }, Drawn("button"));
		Assert.Empty(Drawn("box"));
		Run("click buttonShow", "frames 2");
		Assert.Contains("BoxLevel:LEVEL 1-1", Drawn("box"));
	}

	[Fact]
	public void GoLoadsTheSelectedLevelAndEscapeGoesBackToTheMenu()
	{
		Save("CurrentLevel", 2);
		ToMap();
		// Go shows the Loading scene for one frame before Level2 loads and sets loadLevelNumber to
		// the selected level.
		Run("click buttonGo", "frames 1");
		Assert.Equal("Loading", Application.loadedLevelName);
		Run("frames 1");
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal(2, Constants.loadLevelNumber);
		// ToMap is run again because Level2 is loaded now; Escape on the map returns to Menu.
		ToMap();
		Run("key Escape", "frames 1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void DragScrollsTheMapWithinItsLimits()
	{
		Save("CurrentLevel", 5);
		ToMap();
		Transform map = GameObject.Find("Map").transform;
		// For CurrentLevel 5 the map starts at x 6.6. A 100-pixel drag moves it 1 unit, to 7.6.
		// With the button still down, 200 more frames take it to its limit of 11, and releasing
		// further left leaves it there.
		Assert.Equal(6.6f, map.position.x, 3);
		Run("mouse 640 600", "mousedown", "frames 1", "mouse 740 600", "frames 10");
		Assert.Equal(7.6f, map.position.x, 3);
		Run("frames 200");
		Assert.Equal(11f, map.position.x, 3);
		Run("mouse 300 600", "mouseup", "frames 10");
		Assert.Equal(11f, map.position.x, 3);
	}

	[Fact]
	public void MapShowsTheLastLevelsWithinItsLimits()
	{
		Save("CurrentLevel", 21);
		ToMap();
		// For level 21 the map sits at its other limit, -11, with Level21 at x 0. After the same
		// drag, 316,432 selects level 16.
		Assert.Equal(-11f, GameObject.Find("Map").transform.position.x, 3);
		Assert.Equal(21, GameObject.Find("Map").GetComponent<MapButtons>().selectedLevel);
		Assert.Equal(0, GameObject.Find("Level21").transform.position.x, 3);
		Run("mouse 640 600", "mousedown", "frames 1", "mouse 740 600", "frames 10", "mouseup", "frames 1");
		Run("mouse 316 432", "mousedown", "frames 2");
		Assert.Equal(16, GameObject.Find("Map").GetComponent<MapButtons>().selectedLevel);
	}

	[Fact]
	public void BonusPartsShowWhatWasCollected()
	{
		ToMap();
		// Find walks Engine.objects, so it also returns BonusParts while that object is inactive.
		Assert.False(Find("BonusParts").activeSelf);
		Save("BonusPart_2", 1);
		Save("BonusPart_5", 1);
		ToMap();
		Assert.True(GameObject.Find("Part2") && GameObject.Find("Part5") && GameObject.Find("BG"));
		Assert.False(GameObject.Find("Part1"));
		// Once all seven parts are saved, the assembled LevelBonus is shown instead of the
		// separate parts and their BG.
		for (int i = 1; i <= 7; i++) Save("BonusPart_" + i, 1);
		ToMap();
		Assert.True(GameObject.Find("LevelBonus"));
		Assert.False(GameObject.Find("Part2") || GameObject.Find("BG"));
	}
}
