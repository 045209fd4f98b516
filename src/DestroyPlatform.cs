/*
 * Counts down from liveTime after the first touch, or from the start when destroyOnAwake is set,
 * then drops the platform and schedules its destruction.
 */
using UnityEngine;

public class DestroyPlatform : MonoBehaviour
{
    private float destroyTime = 5.0f;
    public float liveTime = 0.5f;
    public float dropSpeed = 4.0f;
    public bool destroyOnAwake = false;

    private float curLiveTime;
    private bool hasTouched;
    void Start()
    {
        if (destroyOnAwake)
        {
            hasTouched = true;
        }
        curLiveTime = liveTime;
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        hasTouched = true;
    }
    void Update()
    {
        if (hasTouched)
        {
            curLiveTime -= Time.deltaTime;
        }
        // The countdown resets to liveTime, so the drop is reapplied every liveTime seconds until
        // the object is removed destroyTime seconds later. A dropSpeed of zero skips the velocity
        // change.
        if (curLiveTime <= 0)
        {
            curLiveTime = liveTime;
            if (dropSpeed != 0)
            {
                rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, -1 * dropSpeed);
            }
            Destroy(this.gameObject, destroyTime);
        }
    }
}
