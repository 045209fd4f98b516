/*
 * Destroys any object whose collider touches this one in a 2D collision.
 */
using UnityEngine;

public class DestroyOnTouch : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(collision.collider.gameObject);
    }
}
