/*
 * Runs the main menu scene, which has three views: the main menu, the about screen and the monster
 * book. The isAbout and isMonsterpedia flags choose the view. Start detects mobile platforms,
 * restores the sound setting, sizes every GUI skin from the screen and stores the skins and menu
 * sizes in Constants, then loads saved data. OnGUI draws the active view, and each view change
 * sets the flags and calls SetCamera. In the book, the camera's x position decides which monster's
 * text is shown.
 */
using UnityEngine;

public class GameStarted : MonoBehaviour {

	public GUISkin MainMenuSkin;
	public GUISkin ScoreSkin;
	public GUISkin PauseSkin;
	public GUISkin FailSkin;
	public GUISkin VictorySkin;
	public GUISkin MapSkin;
	public GameObject StartText;
	public Transform MainMenuBlock;
	public Transform AboutMenuBlock;
	public Transform MonstersBlock;
	public GameObject family;

	public AudioClip click;

	private float menuHeight;
	private float menuButtonSize;
	private float menuPercentage = 0.65f;
	/// <summary>
	/// Font sizes are for a 1920-pixel-wide screen and are multiplied by aspect.
	/// </summary>
	private int mapMenuFontSize = 80;
	private int menuFontSize = 60;
	private int scoreFontSize = 80;
	private int runeFontSize = 50;
	private int monsterNameSize = 70;
	private int monsterDescrSize = 50;
	private int startFontSize = 250;
	private float aspect;
	private Camera cam;

	/// <summary>
	/// Width-to-height ratios of the map, pause and end menu windows; each width is its height
	/// times the ratio.
	/// </summary>
	private float mapMenuAspect = 0.444f;
	private float pauseMenuAspect = 1.114256f;
	private float endMenuAspect = 1.790356f;

	/// <summary>
	/// The camera moves this far per arrow press, and GetMonsterName divides camera x by it to find
	/// a level number.
	/// </summary>
	private float camStep = 20.0f;
	private int monsterCount;
	private float spacing;

	/// <summary>
	/// With both flags false the main menu shows; the code only ever sets one of them true.
	/// </summary>
	private bool isMonsterpedia = false;
	private bool isAbout = false;

	// Use this for initialization
	void Start() {

		// WP8 also counts as mobile here; Pause reads this flag to choose Escape or the Pause
		// button.
		if (Application.platform == RuntimePlatform.Android ||
		    Application.platform == RuntimePlatform.IPhonePlayer ||
		    Application.platform == RuntimePlatform.WP8Player) {
			Constants.isPlatformGame = true;
		} else {
			Constants.isPlatformGame = false;
		}

		// The key holds 1 when sound is off, so a missing key, read as 0, leaves sound on; pausing
		// the AudioListener mutes audio.
		Constants.soundOn = PlayerPrefs.GetInt("PrehistoricStory_SoundOff") == 0 ? true : false;
		AudioListener.pause = !Constants.soundOn;

		spacing = Screen.width * 0.02f;
		menuHeight = Screen.height * menuPercentage;
		// At 1080 pixels high, menuHeight is 702 and menu buttons are about 128 pixels square.
		menuButtonSize = menuHeight * 0.1823899f;
		// At 960 pixels wide aspect is 0.5, so the 250-point start text becomes 125.
		aspect = Screen.width / 1920.0f;
		Constants.aspect = aspect;

		Constants.mapMenuH = Screen.height;
		Constants.mapMenuW = Screen.height * mapMenuAspect;

		Constants.pauseMenuH = menuHeight;
		Constants.pauseMenuW = menuHeight * pauseMenuAspect;

		Constants.endMenuH = menuHeight;
		Constants.endMenuW = menuHeight * endMenuAspect;

		StartText.GetComponent<GUIText>().fontSize = Mathf.RoundToInt(startFontSize * aspect);

		SetTextSkinConfig(ScoreSkin, scoreFontSize, runeFontSize);

		Constants.SetStyleForMapMenu(MapSkin);

		SetMenuSkinConfig(PauseSkin, pauseMenuAspect);
		SetMenuSkinConfig(FailSkin, endMenuAspect);
		SetMenuSkinConfig(VictorySkin, endMenuAspect);

		SetMainSkinConfig(MainMenuSkin);

		// These skins already hold the sizes set above, so code reading them from Constants draws
		// at this screen's scale.
		Constants.ScoreSkin = ScoreSkin;
		Constants.PauseSkin = PauseSkin;
		Constants.FailSkin = FailSkin;
		Constants.VictorySkin = VictorySkin;

		monsterCount = MonstersBlock.childCount;
		cam = Camera.main;

		Constants.LoadData();

		// Past the last level the family object is shown; OnGUI uses the same test to show the
		// total score.
		if (Constants.currentLevel > Constants.totalLevels) {
			family.SetActive(true);
		}
	}


	void Update() {
		// Escape leaves the about screen or book for the main menu; on the main menu it does
		// nothing here.
		if (Input.GetKey(KeyCode.Escape)) {
			if (isMonsterpedia || isAbout) {
				isMonsterpedia = false;
				isAbout = false;
				SetCamera();
			}
		}
	}

	private void OnGUI() {

		if (!isAbout && !isMonsterpedia) {
			// Fits the three stacked buttons and the two spacing gaps windowMain puts between
			// them; the three buttons share one size.
			float groupH = MainMenuSkin.GetStyle("buttonPedia").fixedHeight * 3.0f + spacing * 2.0f;
			// The window sits left of centre, at the free width divided by 3.7, and five-sixths of
			// the way down the free height.
			Rect rect = new Rect(
				(Screen.width - MainMenuSkin.GetStyle("buttonPedia").fixedWidth) / 3.7f,
				(Screen.height - groupH) * 5.0f / 6.0f,
				MainMenuSkin.GetStyle("buttonPedia").fixedWidth,
				groupH
			);
			GUI.Window(0, rect, windowMain, "", MainMenuSkin.GetStyle("Window"));

			if (
				GUI.Button(
					new Rect(
						Screen.width - MainMenuSkin.GetStyle("buttonAbout").fixedWidth - spacing,
						Screen.height - MainMenuSkin.GetStyle("buttonAbout").fixedHeight - spacing,
						MainMenuSkin.GetStyle("buttonAbout").fixedWidth,
						MainMenuSkin.GetStyle("buttonAbout").fixedHeight
					),
					"",
					MainMenuSkin.GetStyle("buttonAbout"))
			) {
				PlayClickSound();
				isAbout = true;
				SetCamera();
			}

			// The sound button matches About in size, so this y stacks it one button and one gap
			// above About.
			float szBtn = MainMenuSkin.GetStyle("buttonSoundOn").fixedWidth;

			if (
				GUI.Button(
					new Rect(
						Screen.width - szBtn - spacing,
						Screen.height - (2 * szBtn) - (2 * spacing),
						szBtn,
						szBtn
					),
					"",
					(Constants.soundOn) ? MainMenuSkin.GetStyle("buttonSoundOn") : MainMenuSkin.GetStyle("buttonSoundOff"))
			) {
				PlayClickSound();
				Constants.soundOn = !Constants.soundOn;
				PlayerPrefs.SetInt("PrehistoricStory_SoundOff", Constants.soundOn ? 0 : 1);
				AudioListener.pause = !Constants.soundOn;
			}

			// Shown only after the last level, zero-padded to eight digits: 1234 becomes SCORE:
			// 00001234.
			if (Constants.currentLevel > Constants.totalLevels && ScoreSkin != null) {
				string total = Constants.GetTotalScore().ToString();
				while (total.Length < 8) {
					total = "0" + total;
				}
				total = "SCORE: " + total;

				// A character cell is taken as 0.7 of the font size; the label is eight cells wide
				// and ends one cell plus two spacings from the right edge.
				float wdt = ScoreSkin.GetStyle("Box").fontSize * 7.0f / 10.0f;
				float hgt = ScoreSkin.GetStyle("Box").fontSize;
				DrawOutline(
					new Rect(Screen.width - wdt * 9.0f - spacing * 2.0f, spacing, wdt * 8.0f, hgt),
					total,
					ScoreSkin.GetStyle("Box"),
					Color.black, 3
				);
			}
		} else if (isAbout) {
			if (
				GUI.Button(
					new Rect(
						Screen.width - MainMenuSkin.GetStyle("ButtonReturnAbout").fixedWidth - spacing,
						Screen.height - MainMenuSkin.GetStyle("ButtonReturnAbout").fixedHeight - spacing,
						MainMenuSkin.GetStyle("ButtonReturnAbout").fixedWidth,
						MainMenuSkin.GetStyle("ButtonReturnAbout").fixedHeight
						),
					"",
					MainMenuSkin.GetStyle("ButtonReturnAbout"))
			) {
				PlayClickSound();
				isAbout = false;
				isMonsterpedia = false;
				SetCamera();
			}
		} else if (isMonsterpedia) {
			Rect rect = new Rect(
				(Screen.width - MainMenuSkin.GetStyle("windowBook").fixedWidth) / 2.0f,
				(Screen.height - MainMenuSkin.GetStyle("windowBook").fixedHeight) / 2.0f,
				MainMenuSkin.GetStyle("windowBook").fixedWidth,
				MainMenuSkin.GetStyle("windowBook").fixedHeight
			);
			GUI.Window(0, rect, windowPedia, "", MainMenuSkin.GetStyle("windowBook"));
		}

	}

	private void windowMain(int id) {
		//////////////////////////////////////////////////////
		// ▶ Играть
		//////////////////////////////////////////////////////
		if (
			GUILayout.Button(
				"",
				MainMenuSkin.GetStyle("buttonPlay"),
				GUILayout.MinWidth(10)
			)
		) {
			PlayClickSound();
			// Play opens Intro until isShowIntro is set, which GoNext does when the intro ends;
			// after that it goes straight to Map.
			if (Constants.isShowIntro) {
				Application.LoadLevel("Map");
			} else {
				Application.LoadLevel("Intro");
			}
		}
		GUILayout.Space(spacing);

		//////////////////////////////////////////////////////
		// ✚ Первобытная Библейка
		//////////////////////////////////////////////////////
		if (
			GUILayout.Button(
				"",
				MainMenuSkin.GetStyle("buttonPedia"),
				GUILayout.MinWidth(10)
			)
		) {
			PlayClickSound();
			isMonsterpedia = true;
			SetCamera();
		}
		GUILayout.Space(spacing);

		//////////////////////////////////////////////////////
		// × Выход
		//////////////////////////////////////////////////////
		if (
			GUILayout.Button(
				"",
				MainMenuSkin.GetStyle("buttonExit"),
				GUILayout.MinWidth(10)
			)
		) {
			PlayClickSound();
			Application.Quit();
		}
	}

	private void windowPedia(int id) {
		float height = MainMenuSkin.GetStyle("windowBook").fixedHeight;
		GUILayout.Space(0.001f * height);

		GUILayout.BeginHorizontal();

		// The button shows the current language and flips langRUS, which picks the name and
		// description text below.
		if (
			GUILayout.Button(
				"",
				(!Constants.langRUS) ? MainMenuSkin.GetStyle("ButtonLangENG") : MainMenuSkin.GetStyle("ButtonLangRUS"),
				GUILayout.MinWidth(10)
				)
			) {
			PlayClickSound();
			Constants.langRUS = !Constants.langRUS;
		}

		GUILayout.FlexibleSpace();

		if (
			GUILayout.Button(
				"",
				MainMenuSkin.GetStyle("ButtonReturn"),
				GUILayout.MinWidth(10)
				)
			) {
			PlayClickSound();
			isAbout = false;
			isMonsterpedia = false;
			SetCamera();
		}

		GUILayout.EndHorizontal();

		GUILayout.Space(0.05f * height);

		GUILayout.BeginHorizontal();
		
		GUILayout.FlexibleSpace();
		
		LevelNumber monster = GetMonsterName();

		GUILayout.BeginVertical();

		GUILayout.Box(
			(!Constants.langRUS) ? monster.name : monster.nameRUS,
			MainMenuSkin.GetStyle("MonsterName")
		);

		GUILayout.Space(0.01f * height);

		GUILayout.Box(
			(!Constants.langRUS) ? monster.description : monster.descriptionRUS,
			MainMenuSkin.GetStyle("MonsterDescription")
		);
		
		GUILayout.EndVertical();
		
		GUILayout.Space(0.15f * height);
		
		GUILayout.EndHorizontal();
		
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();

		// The && short-circuits, so the left arrow is not drawn at all while the camera is at x 0.
		if (
			cam.transform.position.x > 0 &&
			GUILayout.Button(
				"",
				MainMenuSkin.GetStyle("ButtonLeft"),
				GUILayout.MinWidth(10)
				)
			) {
			PlayClickSound();
			cam.transform.position = new Vector3(
				cam.transform.position.x - camStep,
				cam.transform.position.y,
				cam.transform.position.z
			);
		}

		GUILayout.FlexibleSpace();

		// The right arrow is hidden at the last monster: with 5 monsters and camStep 20, that is x
		// 80.
		if (
			(cam.transform.position.x < (monsterCount - 1) * camStep) &&
			GUILayout.Button(
				"",
				MainMenuSkin.GetStyle("ButtonRight"),
				GUILayout.MinWidth(10)
			)
		) {
			PlayClickSound();
			cam.transform.position = new Vector3(
				cam.transform.position.x + camStep,
				cam.transform.position.y,
				cam.transform.position.z
				);
		}
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Turns camera x into a level number, for example 40 / 20 + 1 = 3. Returns the last
	/// MonstersBlock child with that level, or null if no child matches.
	/// </summary>
	private LevelNumber GetMonsterName() {
		int num = (int)( cam.transform.position.x / camStep) + 1;
		LevelNumber monster = null;
		for (int i = 0; i < MonstersBlock.childCount; i++) {
			if (MonstersBlock.GetChild(i).GetComponent<LevelNumber>().level == num) {
				monster = MonstersBlock.GetChild(i).GetComponent<LevelNumber>();
			}
		}
		return monster;
	}

	/// <summary>
	/// Puts the camera at the origin for the menu and about views, or at x 0, y 40 for the book,
	/// keeping z. The book therefore always opens at the first monster, and only the matching block
	/// stays active.
	/// </summary>
	private void SetCamera() {
		if (!isAbout && !isMonsterpedia) {
			cam.transform.position = new Vector3(0, 0, cam.transform.position.z);
			MainMenuBlock.gameObject.SetActive(true);
			AboutMenuBlock.gameObject.SetActive(false);
			MonstersBlock.gameObject.SetActive(false);
		} else if (isAbout) {
			cam.transform.position = new Vector3(0, 0, cam.transform.position.z);
			MainMenuBlock.gameObject.SetActive(false);
			AboutMenuBlock.gameObject.SetActive(true);
			MonstersBlock.gameObject.SetActive(false);
		} else if (isMonsterpedia) {
			cam.transform.position = new Vector3(0, 40.0f, cam.transform.position.z);
			MainMenuBlock.gameObject.SetActive(false);
			AboutMenuBlock.gameObject.SetActive(false);
			MonstersBlock.gameObject.SetActive(true);
		}
	}

	private void SetTextSkinConfig(GUISkin skin, int score, int rune) {
		skin.box.fontSize = Mathf.RoundToInt(score * aspect);
		skin.GetStyle("Rune").fontSize = Mathf.RoundToInt(rune * aspect);
	}

	/// <summary>
	/// Sizes a pause, fail or victory skin. The window is menuHeight tall and menuAspect times as
	/// wide, the three buttons are menuButtonSize squares, and the time, score and fruit boxes are
	/// a tenth of that height. The +1 keeps those fonts at least 1.
	/// </summary>
	private void SetMenuSkinConfig(GUISkin skin, float menuAspect) {

		skin.window.fixedHeight = menuHeight;
		skin.window.fixedWidth = menuHeight * menuAspect;
		skin.window.fontSize = Mathf.RoundToInt(menuFontSize * aspect);
		
		skin.GetStyle("ButtonBack").fixedHeight = menuButtonSize;
		skin.GetStyle("ButtonBack").fixedWidth = menuButtonSize;
		skin.GetStyle("ButtonMap").fixedHeight = menuButtonSize;
		skin.GetStyle("ButtonMap").fixedWidth = menuButtonSize;
		skin.GetStyle("ButtonNext").fixedHeight = menuButtonSize;
		skin.GetStyle("ButtonNext").fixedWidth = menuButtonSize;
		skin.GetStyle("BoxTime").fontSize = Mathf.RoundToInt(menuFontSize * aspect) + 1;
		skin.GetStyle("BoxTime").fixedHeight = menuHeight * 0.1f;
		skin.GetStyle("BoxTime").fixedWidth = menuHeight * menuAspect * 0.31f;
		skin.GetStyle("BoxScore").fontSize = Mathf.RoundToInt(menuFontSize * 0.9f * aspect) + 1;
		skin.GetStyle("BoxScore").fixedHeight = menuHeight * 0.1f;
		skin.GetStyle("BoxScore").fixedWidth = menuHeight * menuAspect * 0.31f;
		skin.GetStyle("BoxFruits").fontSize = Mathf.RoundToInt(menuFontSize * 2.1f * aspect) + 1;
		skin.GetStyle("BoxFruits").fixedHeight = menuHeight * 0.1f;
		skin.GetStyle("BoxFruits").fixedWidth = menuHeight * menuAspect * 1.0f;
		skin.GetStyle("BoxFruits").contentOffset = new Vector2(0, menuFontSize * 1.4f * aspect);
	}
	
	/// <summary>
	/// The three main buttons are 0.3 of the screen width and 0.2626 as tall, and the square
	/// buttons use that height as their side. At 1920 wide this gives 576 by about 151.
	/// </summary>
	private void SetMainSkinConfig(GUISkin skin) {
		float wdt = Screen.width * 0.3f;
		float hgt = wdt * 0.2626f;

		// The book is 0.96 of the screen width at a 0.5457 height ratio, and its small buttons are
		// 0.1941 of its height.
		skin.GetStyle("windowBook").fixedWidth = Screen.width * 0.96f ;
		skin.GetStyle("windowBook").fixedHeight = Screen.width * 0.96f * 0.5457f;

		float szBtn = skin.GetStyle("windowBook").fixedHeight * 0.1941f;
		skin.GetStyle("buttonLeft").fixedHeight = szBtn;
		skin.GetStyle("buttonLeft").fixedWidth = szBtn;

		skin.GetStyle("buttonRight").fixedHeight = szBtn;
		skin.GetStyle("buttonRight").fixedWidth = szBtn;

		skin.GetStyle("buttonReturn").fixedHeight = szBtn;
		skin.GetStyle("buttonReturn").fixedWidth = szBtn;

		skin.GetStyle("buttonLangENG").fixedHeight = szBtn;
		skin.GetStyle("buttonLangENG").fixedWidth = szBtn;

		skin.GetStyle("buttonLangRUS").fixedHeight = szBtn;
		skin.GetStyle("buttonLangRUS").fixedWidth = szBtn;

		skin.GetStyle("MonsterName").fixedHeight = skin.GetStyle("windowBook").fixedHeight * 0.09f;
		skin.GetStyle("MonsterName").fixedWidth = skin.GetStyle("windowBook").fixedWidth * 0.3779f;
		skin.GetStyle("MonsterName").fontSize = Mathf.RoundToInt(monsterNameSize * aspect);

		skin.GetStyle("MonsterDescription").fixedHeight = skin.GetStyle("windowBook").fixedHeight * 0.4f;
		skin.GetStyle("MonsterDescription").fixedWidth = skin.GetStyle("windowBook").fixedWidth * 0.3779f;
		skin.GetStyle("MonsterDescription").fontSize = Mathf.RoundToInt(monsterDescrSize * aspect);

		skin.GetStyle("buttonPlay").fixedWidth = wdt;
		skin.GetStyle("buttonPlay").fixedHeight = hgt;

		skin.GetStyle("buttonPedia").fixedWidth = wdt;
		skin.GetStyle("buttonPedia").fixedHeight = hgt;

		skin.GetStyle("buttonExit").fixedWidth = wdt;
		skin.GetStyle("buttonExit").fixedHeight = hgt;

		skin.GetStyle("buttonAbout").fixedWidth = hgt;
		skin.GetStyle("buttonAbout").fixedHeight = hgt;

		skin.GetStyle("buttonSoundOn").fixedWidth = hgt;
		skin.GetStyle("buttonSoundOn").fixedHeight = hgt;

		skin.GetStyle("buttonSoundOff").fixedWidth = hgt;
		skin.GetStyle("buttonSoundOff").fixedHeight = hgt;

		skin.GetStyle("buttonConfig").fixedWidth = hgt;
		skin.GetStyle("buttonConfig").fixedHeight = hgt;

		skin.GetStyle("buttonNext").fixedWidth = hgt;
		skin.GetStyle("buttonNext").fixedHeight = hgt;

		skin.GetStyle("buttonReturnAbout").fixedHeight = hgt;
		skin.GetStyle("buttonReturnAbout").fixedWidth = hgt;
	}

	private void PlayClickSound() {
		AudioSource.PlayClipAtPoint(click, Camera.main.transform.position, 1f);
	}

	/// <summary>
	/// Draws the text with the specified outline
	/// </summary>
	/// <param name="position"> The position of the text</param>
	/// <param name="text"> The text to be displayed</param>
	/// <param name="style"> Style info</param>
	/// <param name="outColor"> Colour of the outline</param>
	/// <param name="width"> Thickness of the outline</param>
	public static void DrawOutline(Rect position, string text, GUIStyle style, Color outColor, int width)
	{
		// Draws the text in outColor 1 pixel left, width-1 right, 1 up and width-1 down, then in
		// the style's own colour at the given spot. With width 3 the outline copies sit at x-1,
		// x+2, y-1 and y+2. The style colour is restored before the last draw.
		Color textColor = style.normal.textColor;
		style.normal.textColor = outColor;
		position.x -= 1;
		GUI.Label(position, text, style);
		position.x += width;
		GUI.Label(position, text, style);
		position.x -= width - 1;
		position.y -= 1;
		GUI.Label(position, text, style);
		position.y += width;
		GUI.Label(position, text, style);
		position.y -= width - 1;
		style.normal.textColor = textColor;
		GUI.Label(position, text, style);
	}
	
}
