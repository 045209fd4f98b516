/*
 * Overwrites the velocity of any colliding body with force, which by default is zero: once on
 * first contact, with an optional sound, when oneTime is set, otherwise on every physics step of
 * contact.
 */
using UnityEngine;

public class RemoveAllForces : MonoBehaviour {

    public AudioClip sound;
    public Vector2 force = new Vector2(0f, 0f);
    public bool oneTime = true;
	
    void OnCollisionEnter2D (Collision2D collision) 
    {
        if (oneTime)
        {
            collision.gameObject.rigidbody2D.velocity = force;

            if (sound != null)
            {
                AudioSource.PlayClipAtPoint(sound, Camera.main.transform.position, 1.0f);
            }
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {

        // No sound plays in this mode.
        if (!oneTime)
        {
            collision.gameObject.rigidbody2D.velocity = force;

        }
    }
}
