/*
 * Marks a trigger zone as a cave entrance. While a player is inside, it flags the player and hands
 * over the exit point and the music volume, and it clears the flag when the player leaves.
 */
using UnityEngine;

public class CaveEnter : MonoBehaviour
{
    public Transform caveExit;
    public float positionY;
    private Transform myCam;
    public float musicVolume = 1.0f;
    void Start()
    {
        myCam = Camera.main.transform;
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        PlayerControl player = collider.GetComponent<PlayerControl>();

        player.isCaveEntrance = true;
        // A positionY of zero counts as unset. It is replaced once by the exit's own y, and later
        // entries reuse that value.
        if (positionY == 0)
        {
            positionY = caveExit.position.y;
        }
        player.caveEntrancePosition = new Vector2(caveExit.position.x, positionY);
        player.musicVolume = musicVolume;
    }
    void OnTriggerExit2D(Collider2D collider)
    {
        PlayerControl player = collider.GetComponent<PlayerControl>();

        player.isCaveEntrance = false;
    }
}
