using UnityEngine;

/// <summary>
/// Moves up and down from its start: outward by distance, pause delayTime, back to the start,
/// pause. moveUp picks the outward direction; maxSpeed may be set by MoveObject.
/// </summary>
public class MovePlatformY : MonoBehaviour
{
    public float maxSpeed = 2.0f;
    public float distance = 3.0f;
    public float delayTime;
    public bool moveUp;
    public AudioClip soundUp;
    public AudioClip soundDown;

    private AudioSource aud;
    private float posY;
    private float curDelay;
    private bool isReturning;
    void Start()
    {
        curDelay = delayTime;
        aud = transform.GetComponent<AudioSource>();
        posY = transform.position.y;
    }
    void Update()
    {
        if (curDelay > 0.0f) // if there is a delay, wait
        {
            // Only y is zeroed during the pause; x is left untouched.
            rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0);
            curDelay -= Time.deltaTime;
        }
        else
        {
            if (moveUp)
            {
                // isReturning false is the outward leg. With a start y of 1 and distance 3, it
                // turns back above 4 and out again below 1.
                if (!isReturning && transform.position.y - posY > distance || isReturning && transform.position.y < posY)
                {
                    curDelay = delayTime;
                    isReturning = !isReturning;
                    // Sounds play only at a turn: soundUp before a leg up, soundDown before a leg
                    // down. Both are skipped unless soundUp and an AudioSource exist.
                    if (soundUp != null && aud != null)
                    {
                        if (isReturning)
                        {
                            aud.PlayOneShot(soundDown);
                        }
                        else
                        {
                            aud.PlayOneShot(soundUp);
                        }
                    }
                }
                rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, ((isReturning) ? -1 : 1) * maxSpeed);
            }
            else
            {
                if (!isReturning && posY - transform.position.y > distance || isReturning && transform.position.y > posY)
                {
                    curDelay = delayTime;
                    isReturning = !isReturning;
                    if (soundUp != null && aud != null)
                    {
                        if (isReturning)
                        {
                            aud.PlayOneShot(soundUp);
                        }
                        else
                        {
                            aud.PlayOneShot(soundDown);
                        }
                    }
                }
                rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, ((isReturning) ? 1 : -1) * maxSpeed);
            }
        }
    }
}
