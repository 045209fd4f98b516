using UnityEngine;

/// <summary>
/// Loads levelName in the background with activation held back, so the scene does not switch on by
/// itself.
/// </summary>
public class LoadingLevel : MonoBehaviour {
	public string levelName;
	public Texture2D loadTexture;
	private AsyncOperation AsOp;
	private float progress;

	// Use this for initialization
	void Start () {
		AsOp = Application.LoadLevelAsync(levelName);
		AsOp.allowSceneActivation = false;
	}

	void OnGUI(){
		int aa = 0;
		if (progress<=100)
		{
			// Displayed progress is timed, 25 per second, reaching 100 in about four seconds
			// whatever the real load state.
			progress +=Time.deltaTime*25;
			aa = Mathf.RoundToInt(progress);
		}
		// An async load with activation disabled stops at 0.9.
		if (AsOp.progress == 0.9f && aa == 100) {
			GUI.Label(new Rect(Screen.width/2-100, Screen.height/2+100, 200, 200),"Touch to continue");
		}
		if (AsOp!=null)
		{
			GUI.Label(new Rect(Screen.width/2-100, Screen.height/2+100, 200, 200),aa+"%");

			GUI.DrawTexture(new Rect(Screen.width/2-100,progress/100*Screen.height/2+300,Screen.width/2, 30),loadTexture);
		}
	}
}
