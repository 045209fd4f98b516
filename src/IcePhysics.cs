/*
 * Pushes any touching body sideways with a constant force on every physics step of contact.
 */
using UnityEngine;

public class IcePhysics : MonoBehaviour
{
    public float force = 50.0f;
    void OnCollisionStay2D(Collision2D collision)
    {
        collision.gameObject.rigidbody2D.AddForce(new Vector2(force, 0.0f));
    }
}
