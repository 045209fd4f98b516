/*
 * Once anything enters the trigger, every child of walls is pushed downward each frame and
 * scheduled for destruction timeDestroy seconds later.
 */
using UnityEngine;

public class OpenSecret : MonoBehaviour
{
    public Transform walls;

    private bool isSensor = false;
    private float force = -1.5f;
    private float timeDestroy = 5f;
    void OnTriggerEnter2D(Collider2D collider)
    {
        isSensor = true;
    }
    void Update()
    {
        if (!isSensor)
            return;

        for (int i = 0; i < walls.childCount; i++)
        {
            // Setting velocity every frame keeps the fall at a steady -1.5 instead of letting
            // gravity speed it up.
            walls.GetChild(i).rigidbody2D.velocity = new Vector2(0, force);
            Destroy(walls.GetChild(i).gameObject, timeDestroy);
        }
    }
}
