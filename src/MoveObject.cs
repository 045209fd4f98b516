/*
 * On the first trigger entry, it lifts the target to at least posY and starts its vertical mover
 * by setting maxSpeed to speed. Later entries do nothing.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour
{
    public Transform form;
    public float posY;
    public float speed = 1;

    private bool isStarted = false;
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (!isStarted)
        {
            if (form.position.y < posY)
            {
                form.position = new Vector3(form.position.x, posY, form.position.z);
            }
            form.GetComponent<MovePlatformY>().maxSpeed = speed;
            isStarted = true;
        }
    }
}
