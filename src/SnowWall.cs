/*
 * On the first trigger entry, it releases every brick under Bricks to physics, plays the sound and
 * destroys the bricks 20 seconds later.
 */
using UnityEngine;

public class SnowWall : MonoBehaviour
{
    public Transform Bricks;
    public AudioClip sound;
    public bool isActive = false;
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (!isActive)
        {
            for (int i = 0; i < Bricks.childCount; i++)
            {
                GameObject block = Bricks.GetChild(i).gameObject;
                block.transform.rigidbody2D.isKinematic = false;
                // The clip plays once per brick, at this object's position.
                AudioSource.PlayClipAtPoint(sound, transform.position);
                Destroy(block, 20);
            }
            isActive = true;
        }
    }
}
