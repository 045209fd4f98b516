using UnityEngine;

/// <summary>
/// Loads levelName in the background with activation held back until a click or touch once the
/// count shows 100%.
/// </summary>
public class LoadingLevel : MonoBehaviour {
	public string levelName;
	public Texture2D loadTexture;
	private AsyncOperation loadOperation;
	private float progress;

	// Use this for initialization
	void Start () {
		loadOperation = Application.LoadLevelAsync(levelName);
		loadOperation.allowSceneActivation = false;
	}

	void OnGUI(){
		if (progress<=100)
		{
			// Displayed progress is timed, 25 per second, reaching 100 in about four seconds
			// whatever the real load state; it stays at 100 once reached.
			progress +=Time.deltaTime*25;
		}
		int shownPercent = Mathf.Min(Mathf.RoundToInt(progress), 100);
		// An async load with activation disabled stops at 0.9; a click or touch then lets it in.
		if (loadOperation.progress == 0.9f && shownPercent == 100) {
			GUI.Label(new Rect(Screen.width/2-100, Screen.height/2+100, 200, 200),"Touch to continue");
			if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
				loadOperation.allowSceneActivation = true;
		}
		if (loadOperation!=null)
		{
			GUI.Label(new Rect(Screen.width/2-100, Screen.height/2+100, 200, 200),shownPercent+"%");

			GUI.DrawTexture(new Rect(Screen.width/2-100,progress/100*Screen.height/2+300,Screen.width/2, 30),loadTexture);
		}
	}
}
