/*
 * Moves a platform back and forth along x, between its start position and a point distance away,
 * pausing for delayTime at each turn. Update drives the rigidbody and flips isReturning at each
 * end. The collision handlers read the same curDelay and isReturning, so the speed handed to a
 * player on the platform matches the platform's own, and they reset it to zero when the player
 * leaves.
 */
using UnityEngine;

public class MovePlatformX : MonoBehaviour
{
    public float maxSpeed = 4.0f;
    public float distance = 10.0f;
    /// <summary>
    /// Because curDelay starts at this value, the platform also waits this long before its first
    /// leg.
    /// </summary>
    public float delayTime;
    public bool moveRight;

    private float posX;
    private float curDelay;
    /// <summary>
    /// False on the leg away from the start position, true on the leg back.
    /// </summary>
    private bool isReturning;

    void Start()
    {
        curDelay = delayTime;
        posX = transform.position.x;
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        GameObject player = collision.gameObject;
        if (!player.GetComponent<PlayerControl>()) return;

        // During a pause the player gets zero, so it does not drift. Otherwise the sign mirrors
        // the velocity that Update sets.
        if (curDelay > 0.0f)
        {
            player.GetComponent<PlayerControl>().SetPlatformSpeed(0.0f);
        }
        else if (curDelay <= 0.0f && moveRight)
        {
            player.GetComponent<PlayerControl>().SetPlatformSpeed(((isReturning) ? -1 : 1) * maxSpeed);
        }
        else if (curDelay <= 0.0f && !moveRight)
        {
            player.GetComponent<PlayerControl>().SetPlatformSpeed(((isReturning) ? 1 : -1) * maxSpeed);
        }
    }
    void OnCollisionExit2D(Collision2D collision)
    {
        GameObject player = collision.gameObject;
        if (!player.GetComponent<PlayerControl>()) return;
        player.GetComponent<PlayerControl>().SetPlatformSpeed(0.0f);
    }
	void OnTriggerExit2D (Collider2D	collider)
	{
        GameObject player = collider.gameObject;
        if (!player.GetComponent<PlayerControl>()) return;
        player.GetComponent<PlayerControl>().SetPlatformSpeed(0.0f);
	}
    void Update()
    {
        if (curDelay > 0.0f) // if there is a delay, wait
        {
            // Zeroing x while paused holds the platform still even if physics has pushed it.
            rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
            curDelay -= Time.deltaTime;
        }
        else
        {
            if (moveRight)
            {
                // isReturning false is the outward leg. With a start x of 2 and distance 10, it
                // turns back past 12 and out again below 2.
                if (!isReturning && (transform.position.x - posX) > distance || isReturning && transform.position.x < posX)
                {
                    curDelay = delayTime;
                    isReturning = !isReturning;
                }
                rigidbody2D.velocity = new Vector2(((isReturning) ? -1 : 1) * maxSpeed, rigidbody2D.velocity.y);
            }
            else
            {
                if (!isReturning && (posX - transform.position.x) > distance || isReturning && transform.position.x > posX)
                {
                    curDelay = delayTime;
                    isReturning = !isReturning;
                }
                rigidbody2D.velocity = new Vector2(((isReturning) ? 1 : -1) * maxSpeed, rigidbody2D.velocity.y);
            }
        }
    }
}
