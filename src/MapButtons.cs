/*
 * Drives the level-select map. On start it loads saved progress, sets each level marker's animator
 * to completed, current or locked, and highlights the selected button. Taps or clicks are
 * hit-tested against 2D colliders, and a hit on an unlocked level moves the highlight and changes
 * selectedLevel. OnGUI draws a right-aligned panel with that level's name, percent, time and
 * score, which can collapse to a thin strip. Its Go button stores the choice in Constants and then
 * loads the Loading scene.
 */
using UnityEngine;

public class MapButtons : MonoBehaviour 
{
	public GUISkin mapSkin;
	public AudioClip click;
	public Transform bonusLevel;
	
	[HideInInspector] public int selectedLevel = 1;
	int currentLevel = 1;
	bool isMenuShow = true;
	Transform oldButton;
	 
	float width;
	float height;
	
	bool isPlatformGame;
	
	void Start() 
	{
		// LoadData must run before the reads below, since every progress value used here comes
		// from Constants.
		Constants.LoadData();
			
		Time.timeScale = 1;
		AudioListener.pause = !Constants.soundOn;
		isPlatformGame = Constants.isPlatformGame;
		currentLevel = Constants.currentLevel;
		// Clamps the selection to an existing marker: with totalLevels 20 and currentLevel 21,
		// level 20 is selected.
		if (currentLevel <= Constants.totalLevels) selectedLevel = currentLevel;
		else selectedLevel = Constants.totalLevels;

		// The bonus marker is available in both branches; only isCompleted follows bonusCompleted.
		Animator animBonus = bonusLevel.GetComponent<Animator>();
		if (Constants.bonusCompleted)
		{
			animBonus.SetBool("isAvailable", true);
			animBonus.SetBool("isCompleted", true);
		}
		else
		{
			animBonus.SetBool("isAvailable", true);
			animBonus.SetBool("isCompleted", false);
		}
		
		// Levels below currentLevel are completed, currentLevel is available, and later ones are
		// locked with their level child hidden. For example, currentLevel 3 gives levels 1 and 2
		// completed, 3 available, and 4 onward hidden. The scene needs objects named Level1 to
		// LevelN, each with a level child.
		for (int i = 1; i <= Constants.totalLevels; i++)
		{
			Transform level = GameObject.Find("Level" + i.ToString()).transform.FindChild("level");
			Animator animLevel = level.GetComponent<Animator>();
			if (animLevel == null) continue;
			if (i < currentLevel)
			{
				animLevel.SetBool("isAvailable", true);
				animLevel.SetBool("isCompleted", true);
			}
			else if (i == currentLevel)
			{
				animLevel.SetBool("isAvailable", true);
				animLevel.SetBool("isCompleted", false);
			}
			else 
			{
				animLevel.SetBool("isAvailable", false);
				animLevel.SetBool("isCompleted", false);
				level.gameObject.SetActive(false);
			}
		}
		// oldButton remembers the highlighted button, so checkTouch can clear it when another
		// level is picked.
		oldButton = GameObject.Find("Level" + selectedLevel.ToString()).transform.FindChild("button");
		Animator animButton = oldButton.GetComponent<Animator>();
		animButton.SetBool("selected", true);
	}
	
	void Update() 
	{
		// On touch platforms only the start of the first touch counts, and the Escape-to-Menu key
		// is checked only in the non-touch branch.
		if (isPlatformGame)
		{
			if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
			{
				checkTouch(Input.GetTouch(0).position);
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				checkTouch(Input.mousePosition);
			}
			if (Input.GetKey(KeyCode.Escape)) 
			{
				Application.LoadLevel("Menu");
			}
		}
	}
	
	void checkTouch(Vector3 pos)
	{
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(pos);
		Collider2D col = Physics2D.OverlapPoint(new Vector2(worldPoint.x, worldPoint.y));
		// Any collider hit is assumed to carry a LevelNumber; a miss gives 0. Only levels up to
		// currentLevel can be selected, so a tap on a locked level changes nothing.
		int lvl = col ? col.transform.GetComponent<LevelNumber>().level : 0;
		
		if (col && lvl <= Constants.currentLevel)
		{
			PlayClickSound();
			if (oldButton != null)
			{
				Animator animButton = oldButton.GetComponent<Animator>();
				animButton.SetBool("selected", false);
			}
			Animator animButtonNew = col.transform.GetComponent<Animator>();
			animButtonNew.SetBool("selected", true);
			selectedLevel = lvl;
			oldButton = col.transform;
		}
	}
	
	void OnGUI()
	{
		// Panel sizes are re-read from Constants every frame, because the collapsed branch
		// overwrites width.
		width = Constants.mapMenuW;
		height = Constants.mapMenuH;
		
		Constants.SetStyleForMapMenu(mapSkin);

		if (isMenuShow)
		{
			Rect rectMenu = new Rect(Screen.width - width, 0, width, height);
			GUI.Window(0, rectMenu, windowMap, string.Empty, mapSkin.GetStyle("WindowMap"));
		}
		else 
		{
			// The collapsed strip is 7.5% of the panel height wide; for example, height 400 gives
			// a strip 30 wide at the right edge.
			width = height * 0.075f;
			Rect rectMenu = new Rect(Screen.width - width, 0, width, height);
			GUI.Window(0, rectMenu, windowMapHidden, string.Empty, mapSkin.GetStyle("WindowMap"));
		}
	}
	
	void windowMapHidden(int id)
	{
		GUILayout.Space(height * 0.365f);
		if (GUILayout.Button(string.Empty, mapSkin.GetStyle("buttonShow"), GUILayout.MinWidth(10f)))
		{
			PlayClickSound();
			isMenuShow = true;
		}
		GUILayout.FlexibleSpace();
	}
	
	void windowMap(int id)
	{
		string levelName = Constants.Levels[selectedLevel].name;
		// A zero percent or zero score is shown as an empty box rather than 0 or 0%.
		string levelPercent = (Constants.Levels[selectedLevel].percent == 0) ? string.Empty : Constants.Levels[selectedLevel].percent.ToString() + "%";
		string levelTime = Constants.Levels[selectedLevel].time;
		string levelScore = (Constants.Levels[selectedLevel].score == 0) ? string.Empty : Constants.Levels[selectedLevel].score.ToString();
		
		GUILayout.Space(height * 0.05f);
		
		GUILayout.BeginHorizontal();
		GUILayout.Space(width * 0.05f);
		GUILayout.Box(levelName, mapSkin.GetStyle("BoxLevel"));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Space(height * 0.05f);
		
		GUILayout.BeginHorizontal();
		GUILayout.Space(width * 0.05f);
		GUILayout.Box(levelPercent, mapSkin.GetStyle("BoxPercent"));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Space(height * 0.085f);
		
		GUILayout.BeginHorizontal();
		if (GUILayout.Button(string.Empty, mapSkin.GetStyle("buttonShow"), GUILayout.MinWidth(10f)))
		{
			PlayClickSound();
			isMenuShow = false;
		}
		GUILayout.Space(width * 0.30f);
		GUILayout.BeginVertical();
		GUILayout.Space(height * 0.031f);
		GUILayout.Box(levelTime, mapSkin.GetStyle("BoxTimeScore"));
		GUILayout.Space(height * 0.02f);
		GUILayout.Box(levelScore, mapSkin.GetStyle("BoxTimeScore"));
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
			
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		GUILayout.Space(width * 0.33f);
		string levNameStr = "Level" + selectedLevel.ToString();
		// The Go button is drawn only when a scene named LevelN can be loaded, so a level without
		// a scene shows no button.
		if (Application.CanStreamedLevelBeLoaded(levNameStr))
		{
			if (GUILayout.Button(string.Empty, mapSkin.GetStyle("buttonGo"), GUILayout.MinWidth(10f)))
			{
				PlayClickSound();
				// The choice goes into static Constants fields so it is still there after the
				// switch to the Loading scene.
				Constants.loadLevelName = levNameStr;
				Constants.loadLevelNumber = selectedLevel;
				Application.LoadLevel("Loading");
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Space(height * 0.101f);
	}
	
	void PlayClickSound()
	{
		AudioSource.PlayClipAtPoint(click, Camera.main.transform.position);
	}
}
