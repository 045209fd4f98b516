/*
 * Holds static game-wide state: level selection, progress, bonus-part flags and GUI sizing values.
 * LoadData rebuilds Levels from PlayerPrefs as a bonus entry with id 0 followed by 21 levels in 7
 * groups of 3. SaveLevelData stores the best result under the loadLevelName prefix and advances
 * currentLevel, so loadLevelName and loadLevelNumber must be set first. GetTotalScore sums the
 * same keys. SetStyleForMapMenu sizes menu styles from mapMenuW, mapMenuH and aspect, which must
 * already hold screen-based values.
 */
using UnityEngine;
using System.Collections.Generic;

public class Constants {   
	public static int totalLevels = 21;
	public static bool spawnOnCheckpoint = false;
	public static int currentLevel = 1;

	// Выбранный уровень
	public static string loadLevelName;
	public static int loadLevelNumber;
	public static bool isPlatformGame;

	public static bool bonusCompleted = false;
	public static bool soundOn = true;
	public static bool langRUS = false;

	// Уровни
	public static List<LevelInfo> Levels = new List<LevelInfo> ();

	// Player
	public static GameObject player;

	// Двери
	public static Transform downObject;
	public static bool isGoDown;

	// Текстовые скины
	public static GUISkin ScoreSkin;
	public static GUISkin PauseSkin;
	public static GUISkin FailSkin;
	public static GUISkin VictorySkin;

	public static float mapMenuW;
	public static float mapMenuH;
	public static float pauseMenuW;
	public static float pauseMenuH;
	public static float endMenuW;
	public static float endMenuH;

	// Бонусные части
	public static bool bonusPart1;
	public static bool bonusPart2;
	public static bool bonusPart3;
	public static bool bonusPart4;
	public static bool bonusPart5;
	public static bool bonusPart6;
	public static bool bonusPart7;
	public static bool isShowIntro = false;
	public static bool isShowOutro = false;

	public static float aspect;

	// Загрузка данных 
	public static void LoadData() {
		Levels.Clear ();

		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh save keeps currentLevel at 1.
		int levelData = PlayerPrefs.GetInt ("CurrentLevel");
		if (levelData != 0)
			currentLevel = levelData;

		// BONUS
		LevelInfo bInfo = new LevelInfo();
		// Id 0 maps to the keys "Level0_…", which makes Levels[0] the bonus level and Levels[k]
		// the level with id k.
		bInfo.id = 0;
		bInfo.name = "BONUS LEVEL";
		bInfo.score = PlayerPrefs.GetInt("Level" + bInfo.id.ToString() + "_score");
		bInfo.time = PlayerPrefs.GetString("Level" + bInfo.id.ToString() + "_time");
		bInfo.percent = PlayerPrefs.GetInt("Level" + bInfo.id.ToString() + "_percent");
		// Any nonzero stored value counts as available, whereas the bonus-part flags below require
		// exactly 1.
		bInfo.isAvailable = (PlayerPrefs.GetInt ("Level" + bInfo.id.ToString () + "_available") == 0 ? false : true);
		Levels.Add (bInfo);
		if (bInfo.score != 0)
			bonusCompleted = true;
		else
			bonusCompleted = false;

		bonusPart1 = (PlayerPrefs.GetInt ("BonusPart_1") == 1 ? true : false);
		bonusPart2 = (PlayerPrefs.GetInt ("BonusPart_2") == 1 ? true : false);
		bonusPart3 = (PlayerPrefs.GetInt ("BonusPart_3") == 1 ? true : false);
		bonusPart4 = (PlayerPrefs.GetInt ("BonusPart_4") == 1 ? true : false);
		bonusPart5 = (PlayerPrefs.GetInt ("BonusPart_5") == 1 ? true : false);
		bonusPart6 = (PlayerPrefs.GetInt ("BonusPart_6") == 1 ? true : false);
		bonusPart7 = (PlayerPrefs.GetInt ("BonusPart_7") == 1 ? true : false);
		
		// INTRO / OUTRO
		isShowIntro = (PlayerPrefs.GetInt ("isShowIntro") == 1 ? true : false);
		isShowOutro = (PlayerPrefs.GetInt ("isShowOutro") == 1 ? true : false);

		// Уровни
		int iLevel = 1;
		// Ids run 1 to 21 in order. For example, i=2 and j=3 give id 6 and the name "LEVEL 2-3".
		for (int i=1; i<=7; i++) {
			for (int j=1; j<=3; j++) {
				LevelInfo info = new LevelInfo();
				info.id = iLevel++;
				info.name = "LEVEL " + i.ToString() + "-" + j.ToString();
				info.score = PlayerPrefs.GetInt("Level" + info.id.ToString() + "_score");
				info.time = PlayerPrefs.GetString("Level" + info.id.ToString() + "_time");
				info.percent = PlayerPrefs.GetInt("Level" + info.id.ToString() + "_percent");
				info.isAvailable = (PlayerPrefs.GetInt ("Level" + info.id.ToString () + "_available") == 0 ? false : true);
				Levels.Add (info);
			}
		}
	}

	// Сохранение данных уровня
	public static void SaveLevelData(string time, int score, int percent)  {
		// loadLevelName is used as the key prefix, so it must have the form "Level" + id to match
		// the keys LoadData reads.
		int currentScore = PlayerPrefs.GetInt (loadLevelName + "_score");

		// Only a strictly higher score overwrites the stored time and percent; an equal score
		// keeps the old record. Level0 always stores the time "01:00".
		if (currentScore < score) {
			PlayerPrefs.SetInt(loadLevelName + "_score", score);

			if (loadLevelName == "Level0")
				PlayerPrefs.SetString(loadLevelName + "_time", "01:00");
			else
				PlayerPrefs.SetString(loadLevelName + "_time", time);

			PlayerPrefs.SetInt(loadLevelName + "_percent", percent);
		}

		// Set whether or not the score improved.
		if (loadLevelName == "Level0")
			bonusCompleted = true;

		// Progress advances only when the played level is the furthest unlocked one. For example,
		// currentLevel 5 with loadLevelNumber 5 saves 6, while replaying level 3 changes nothing.
		if (currentLevel == loadLevelNumber) {
			currentLevel++;
			PlayerPrefs.SetInt("CurrentLevel", currentLevel);
		}
	}

	public static int GetTotalScore() {
		int total = 0;
		
		// Missing keys read as 0, so unplayed levels add nothing to the total.
		total += PlayerPrefs.GetInt("Level0_score");
		
		int iLevel = 1;
		for (int i=1; i<=7; i++) {
			for (int j=1; j<=3; j++) {
				int level = iLevel++;
				total += (PlayerPrefs.GetInt("Level" + level.ToString() + "_score"));
			}
		}
		
		return total;
	}

	public static void SetBonusPart(int part) {
		// The key is written for any part number, but a static flag changes only for parts 1 to 7.
		PlayerPrefs.SetInt ("BonusPart_" + part, 1);
		
		switch (part) {
			case 1:
				bonusPart1 = true;
				break;
			case 2:
				bonusPart2 = true;
				break;
			case 3:
				bonusPart3 = true;
				break;
			case 4:
				bonusPart4 = true;
				break;
			case 5:
				bonusPart5 = true;
				break;
			case 6:
				bonusPart6 = true;
				break;
			case 7:
				bonusPart7 = true;
				break;
		}
	}

	// Style
	public static void SetStyleForMapMenu(GUISkin skin) {
		// Font sizes scale the base 60 by aspect and add 1. With aspect 0.5, BoxLevel gets 31 and
		// BoxPercent gets RoundToInt(45)+1 = 46. ButtonGo is a square 0.45·w on each side.
		float fontSize = 60;
		float h = mapMenuH;
		float w = mapMenuW;

		// Window
		skin.GetStyle ("WindowMap").fixedWidth = w;
		skin.GetStyle ("WindowMap").fixedHeight = h;

		// WindowHidden
		skin.GetStyle ("WindowMapHidden").fixedWidth = h*0.075f;
		skin.GetStyle ("WindowMapHidden").fixedHeight = h;

		// ButtonShow
		skin.GetStyle ("ButtonShow").fixedWidth = h * 0.075f;
		skin.GetStyle ("ButtonShow").fixedHeight = h * 0.27f;
		
		// ButtonGo
		skin.GetStyle ("ButtonGo").fixedWidth = w*0.45f;
		skin.GetStyle ("ButtonGo").fixedHeight = w*0.45f;
		
		// BoxLevel
		skin.GetStyle ("BoxLevel").fontSize = Mathf.RoundToInt(fontSize * aspect) + 1;
		skin.GetStyle ("BoxLevel").fixedWidth = w;
		skin.GetStyle ("BoxLevel").fixedHeight = w*0.2f;
		
		// BoxPercent
		skin.GetStyle ("BoxPercent").fontSize = Mathf.RoundToInt(fontSize * aspect*1.5f) + 1;
		skin.GetStyle ("BoxPercent").fixedWidth = w;
		skin.GetStyle ("BoxPercent").fixedHeight = w*0.2f;
		
		// BoxTimeScore
		skin.GetStyle ("BoxTimeScore").fontSize = Mathf.RoundToInt(fontSize * aspect) + 1;
		skin.GetStyle ("BoxTimeScore").fixedWidth = w*0.5f;
		skin.GetStyle ("BoxTimeScore").fixedHeight = w*0.2f;
	}

} // End Class


/// <summary>
/// Plain record for one level's saved progress, filled by Constants.LoadData.
/// </summary>
public class LevelInfo {
	public int id;
	public string name;
	public int score;
	public string time;
	public int percent;
	public bool isAvailable;
}
