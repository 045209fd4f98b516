/*
 * Plays its clip through the object's AudioSource the first time anything enters the trigger. A
 * null clip never plays and never sets hasUsed.
 */
using UnityEngine;

public class PlaySoundOnTouch : MonoBehaviour
{
    public AudioClip sound;

    private bool hasUsed = false;
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (sound != null && !hasUsed)
        {
            AudioSource aud = transform.GetComponent<AudioSource>();
            aud.PlayOneShot(sound);
            hasUsed = true;
        }
    }
}
