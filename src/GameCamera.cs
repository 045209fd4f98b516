/*
 * Makes the camera follow a target inside a rectangle taken from a BoxCollider2D on borders. Start
 * turns the collider into world-space corners and measures the orthographic view. SetTarget
 * chooses what to follow, and LateUpdate steps toward it at a per-axis speed, clamps so the view
 * stays inside the rectangle, then applies any fixed axis.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{

    public float trackSpeedX = 15f;
    public float trackSpeedY = 10f;
    public bool isFixedY = true;

    public bool isFixedX;

    public Transform borders;

    Transform target;
    Vector2 borderTopLeft;
    Vector2 borderBottomRight;

    float camWidth;
    float camHeight;

    // Use this for initialization
    void Start()
    {
        BoxCollider2D coll = borders.GetComponent<BoxCollider2D>();

        // Corners are the borders position plus the collider centre, offset by half its size; Y
        // grows upward, so top-left has the larger Y.
        borderTopLeft = new Vector2(borders.position.x + coll.center.x - (coll.size.x / 2), borders.position.y + coll.center.y + (coll.size.y / 2));
        borderBottomRight = new Vector2(borders.position.x + coll.center.x + (coll.size.x / 2), borders.position.y + coll.center.y - (coll.size.y / 2));

        Camera cam = Camera.main;
        // With orthographicSize 5 and a 16:9 aspect, the view is 10 units tall and about 17.8
        // wide.
        camHeight = 2f * cam.orthographicSize;
        camWidth = camHeight * cam.aspect;
    }

    public void SetTarget(Transform t)
    {
        target = t;
    }

    void LateUpdate()
    {
        if (target != null)
        {
            float posX = IncrementTowards(transform.position.x, target.position.x, trackSpeedX);
            float posY = IncrementTowards(transform.position.y, target.position.y, trackSpeedY);

            // If the view is taller than the rectangle, the bottom check wins and the top edge is
            // not enforced.
            if (posY - camHeight / 2 < borderBottomRight.y)
            {
                posY = borderBottomRight.y + camHeight / 2;
            }
            else if (posY + camHeight / 2 > borderTopLeft.y)
            {
                posY = borderTopLeft.y - camHeight / 2;
            }

            if (posX - camWidth / 2 < borderTopLeft.x)
            {
                posX = borderTopLeft.x + camWidth / 2;
            }
            else if (posX + camWidth / 2 > borderBottomRight.x)
            {
                posX = borderBottomRight.x - camWidth / 2;
            }

            // Fixed axes skip both tracking and clamping and keep the current coordinate.
            if (isFixedX)
            {
                posX = transform.position.x;
            }

            if (isFixedY)
            {
                posY = transform.position.y;
            }

            transform.position = new Vector3(posX, posY, transform.position.z);
        }
    }

    float IncrementTowards(float n, float target, float speed)
    {
        if (n == target)
        {
            return n;
        }

        float i = Mathf.Sign(target - n);
        n += speed * Time.deltaTime * i;

        // An overshoot flips the sign, so the result snaps to target: from 0 toward 0.1 at speed
        // 15 and deltaTime 0.02, the step reaches 0.3 and 0.1 is returned.
        return (i == Mathf.Sign(target - n)) ? n : target;
    }
}
