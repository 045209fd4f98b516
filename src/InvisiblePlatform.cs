/*
 * Shows the platform by setting its sprite to image whenever anything collides with it.
 */
using UnityEngine;

public class InvisiblePlatform : MonoBehaviour
{
    public Sprite image;

    void OnCollisionEnter2D(Collision2D collision)
    {
        transform.GetComponent<SpriteRenderer>().sprite = image;
    }
}
