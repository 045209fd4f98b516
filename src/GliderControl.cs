/*
 * On collision, replaces the colliding object with a new player in flying mode, retargets the
 * camera to it and sets the camera's vertical tracking speed.
 */
using UnityEngine;

public class GliderControl : MonoBehaviour {

    public GameObject player; 
    private GameObject newPlayer;
    public float trackSpeedY = 3f;

    void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject);
        Vector2 pos = collision.gameObject.transform.position;
        Destroy(collision.gameObject);

        newPlayer = Instantiate(player, pos, Quaternion.identity) as GameObject;
        Camera.main.GetComponent<GameCamera>().SetTarget(newPlayer.transform);
        Camera.main.GetComponent<GameCamera>().trackSpeedY = trackSpeedY;
        newPlayer.GetComponent<PlayerControl>().SetFly(true);
    }
}
