/*
 * Shows a story scene until Escape, the next button or a showTime-second timeout. It then records
 * in Constants and PlayerPrefs that the intro or outro, chosen by loadIntro, was seen, and loads
 * Map.
 */
using UnityEngine;

public class GoNext : MonoBehaviour {

	public GUISkin MainMenuSkin;

	public bool loadIntro = true;
	public float showTime = 40.0f;

	private float timeLeft;

	// Use this for initialization
	void Start () {
		AudioListener.pause = !Constants.soundOn;
		// The countdown uses scaled deltaTime, and timeScale carries over between scenes, so it is
		// set back to 1.
		Time.timeScale = 1;

		timeLeft = showTime;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey(KeyCode.Escape) || timeLeft < 0.0f) {
			LoadNextLevel();
		}
		timeLeft -= Time.deltaTime;
	}

	private void OnGUI() {

		float spacing =  Screen.width * 0.02f;
		float szBtn = Screen.width * 0.08f;


		if (
			GUI.Button(
				new Rect(
					Screen.width - szBtn - spacing,
					Screen.height - szBtn - spacing,
					szBtn, szBtn
				),
				"",
				MainMenuSkin.GetStyle("buttonNext"))
		) {
			LoadNextLevel();
		}
	}

	private void LoadNextLevel() {
		if (loadIntro) {
			Constants.isShowIntro = true;
			PlayerPrefs.SetInt("isShowIntro", 1);
			
			Application.LoadLevel("Map");
		} else {
			Constants.isShowOutro = true;
			PlayerPrefs.SetInt("isShowOutro", 1);
			
			Application.LoadLevel("Map");
		}
	}

}
