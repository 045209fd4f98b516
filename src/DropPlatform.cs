/*
 * Sinks the platform at the force speed while something touches it, and stops it when contact
 * ends.
 */
using UnityEngine;

public class DropPlatform : MonoBehaviour
{
    public float force = -1.0f;
    void OnCollisionEnter2D(Collision2D collision)
    {
        rigidbody2D.velocity = new Vector2(0, force);
    }
    void OnCollisionExit2D(Collision2D collision)
    {
        rigidbody2D.velocity = new Vector2(0, 0);
    }
}
