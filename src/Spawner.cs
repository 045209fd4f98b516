/*
 * Every spawnDelay seconds, spawns a copy of spawnObject here, parents it to the spawner, pushes
 * it with force and plays one of three fire clips.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject spawnObject;
    public float spawnDelay = 2.0f;
    public Vector2 force;
    public AudioClip Fire1;
    public AudioClip Fire2;
    public AudioClip Fire3;

    private float curDelay;
    void Start()
    {
        curDelay = spawnDelay;
    }
    void Update()
    {
        if (curDelay <= 0)
        {
            curDelay = spawnDelay;

            GameObject go = Instantiate(spawnObject, transform.position, Quaternion.identity) as GameObject;
            // Copies the prefab's rotation, since Instantiate was given the identity rotation.
            go.transform.rotation = spawnObject.transform.rotation;
            go.transform.parent = this.transform;
            go.rigidbody2D.AddForce(force);

            // Only Fire1 is checked, and sound is skipped entirely when it is unset.
            if (Fire1 != null)
            {
                AudioClip clip;
                // The integer overload excludes the upper bound, so this picks 1, 2 or 3.
                int randomC = Random.Range(1, 4);
                switch (randomC)
                {
                    case 1: clip = Fire1; break;
                    case 2: clip = Fire2; break;
                    case 3: clip = Fire3; break;
                    default: clip = Fire1; break;
                }
                AudioSource aud = transform.GetComponent<AudioSource>();
                aud.PlayOneShot(clip);
            }
        }
        else
        {
            curDelay -= Time.deltaTime;
        }
    }
}
