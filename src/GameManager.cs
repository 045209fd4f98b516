/*
 * Starts a level: applies the sound setting, spawns the player prefab at the spawn point or
 * checkpoint and points the camera at it. After a countdown it hands control to the player and
 * marks the game as started.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject player;
    public Transform spawn;
    public bool enableLight = false;
    public Transform checkpoint;
    public GUIText startText;

    GameCamera cam;
    GameObject newPlayer;

    private float startTime = 4f;

    // Use this for initialization
    void Start()
    {
        cam = GetComponent<GameCamera>();
        AudioListener.pause = Constants.soundOn ? false : true;

        SpawnPlayer();
    }

    void Update()
    {
        // The start text stays and control waits until startTime has run out.
        startTime -= Time.deltaTime;
        // Time.deltaTime is zero while timeScale is zero, so the countdown holds during frozen
        // time; once it ends, the lines below run again on every Update.
        if (startTime > 0) return;
        Object.Destroy(startText);
        if (newPlayer) newPlayer.GetComponent<PlayerControl>().controlEnabled = true;
        GetComponent<ScoreAndControls>().gameStarted = true;
    }

    public void SpawnPlayer()
    {
        Transform spawnPoint;

        // The checkpoint is used only when it is assigned and Constants.spawnOnCheckpoint is set;
        // EndGame clears that flag on victory.
        if (checkpoint != null && Constants.spawnOnCheckpoint)
        {
            spawnPoint = checkpoint;
        }
        else
        {
            spawnPoint = spawn;
        }

        newPlayer = Instantiate(player, spawnPoint.position, Quaternion.identity) as GameObject;
        Constants.player = newPlayer;
        // The player becomes a sibling of the spawn point, under its parent.
        newPlayer.transform.parent = spawnPoint.parent;

        cam.SetTarget(newPlayer.transform);

        if (enableLight && newPlayer.transform.FindChild("BaseLight") != null)
        {
            newPlayer.transform.FindChild("BaseLight").gameObject.SetActive(true);
        }
    }
}
