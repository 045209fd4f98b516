/*
 * Reverses the glider swap on trigger entry: a new player with control on and flying off replaces
 * the entering object, and camera tracking is reset.
 */
using UnityEngine;

public class GliderDestroy : MonoBehaviour
{
    public GameObject player;
    public GameObject glider;
    private GameObject newPlayer;
    public float trackSpeedY = 10f; 

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Destroy is deferred to the end of the frame, so the position read next is still valid.
        Destroy(gameObject);
        Vector2 pos = collider.gameObject.transform.position;
        Destroy(collider.gameObject);

        newPlayer = Instantiate(player, pos, Quaternion.identity) as GameObject;
        newPlayer.GetComponent<PlayerControl>().controlEnabled = true;
        Camera.main.GetComponent<GameCamera>().SetTarget(newPlayer.transform);
        Camera.main.GetComponent<GameCamera>().trackSpeedY = trackSpeedY;
        newPlayer.GetComponent<PlayerControl>().SetFly(false);

        GameObject newGlider = Instantiate(glider, pos, Quaternion.identity) as GameObject;
        // A force of (400, 5) pushes the dropped glider mostly along +X.
        newGlider.rigidbody2D.AddForce(new Vector2(400f, 5f));
    }
}
