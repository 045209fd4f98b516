using UnityEngine;

/// <summary>
/// Unmutes audio, clears the checkpoint spawn and loads the scene named in Constants.loadLevelName
/// at once.
/// </summary>
public class LoadingLevelSimple : MonoBehaviour {

	public GUISkin skin;

	// Use this for initialization
	void Start () {
		AudioListener.pause = false;
		Constants.spawnOnCheckpoint = false;

		Application.LoadLevel(Constants.loadLevelName);
	}

}
