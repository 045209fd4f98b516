/*
 * Pauses a level by setting Time.timeScale to 0 and copying the state to EndPoint's EndGame
 * component. On mobile, Escape only pauses; elsewhere the Pause button toggles.
 */
using UnityEngine;

public class Pause : MonoBehaviour {
	
	private Transform endPoint;
	
	private bool isPaused;
	private float curTimeScale;

	private bool isPlatformGame;


	// Use this for initialization
	void Start () {
		isPlatformGame = Constants.isPlatformGame;

		Time.timeScale = 1.0f;

		curTimeScale = Time.timeScale;

		endPoint = GameObject.Find("EndPoint").transform;
	}
	
	// Update is called once per frame
	void Update () {

		if (isPlatformGame)
			if (Input.GetKey (KeyCode.Escape) && !isPaused) { 
				SetPause();
		} 

		if (!isPlatformGame && Input.GetButtonDown("Pause")) {
			SetPause(isPaused);
		}
	}

	/// <summary>
	/// Takes the current paused state and returns the new one: true resumes at the saved time
	/// scale, false saves the scale and pauses.
	/// </summary>
	public bool SetPause(bool pause = false) {
		if (pause) {
			pause = false;
			isPaused = false;
			if (endPoint != null)  endPoint.GetComponent<EndGame>().isPaused = false;
			Time.timeScale = curTimeScale;
		} else {
			pause = true;
			isPaused = true;
			if (endPoint != null)  endPoint.GetComponent<EndGame>().isPaused = true;
			curTimeScale = Time.timeScale;
			Time.timeScale = 0.0f;
		}
		return pause;
	}

}
