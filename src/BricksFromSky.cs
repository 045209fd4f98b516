/*
 * Once any 2D collider enters this trigger, it destroys the two ground objects and then releases
 * one child of blocks every delay seconds. Each released child gets a non-kinematic Rigidbody2D so
 * it falls, and is destroyed destroyTime later. Random mode picks any child and plays one of six
 * clips; ordered mode takes the first child.
 */
using UnityEngine;

public class BricksFromSky : MonoBehaviour {

	public Transform blocks;
	public GameObject ground1;
	public GameObject ground2;
	public bool random = true;
	public float destroyTime = 7.0f;
	public float delay = 0.2f;

	public AudioClip sound1;
	public AudioClip sound2;
	public AudioClip sound3;
	public AudioClip sound4;
	public AudioClip sound5;
	public AudioClip sound6;

	private AudioSource aud;

	private bool isStarted = false;
	private float curDelay = 0.0f;

	// Use this for initialization
	void Start () {
		aud = blocks.GetComponent<AudioSource>();
	}

	void OnTriggerEnter2D(Collider2D collider) {
		isStarted = true;
		if (ground1 != null) Destroy(ground1);
		if (ground2 != null) Destroy(ground2);
	}

	// Update is called once per frame
	void Update () {
		if (!isStarted || blocks.childCount == 0) {
			return;
		}

		//delay
		curDelay -= Time.deltaTime;
		// curDelay starts at 0, so the first brick falls on the first frame after the trigger.
		if (curDelay < 0.0f) {
			curDelay = delay;
		} else {
			return;
		}

		if (random) {
			int n = Random.Range(0 , blocks.childCount);
			// Released bricks stay children until destroyed, so picking one again only uses up
			// this interval.
			if (blocks.GetChild(n).rigidbody2D.isKinematic) {
				blocks.GetChild(n).rigidbody2D.isKinematic = false;
				Destroy(blocks.GetChild(n).gameObject, destroyTime);
				
				int rn = Random.Range(1, 7);
				AudioClip clip;
				switch (rn) {
				case 1: clip = sound1; break;
				case 2: clip = sound2; break;
				case 3: clip = sound3; break;
				case 4: clip = sound4; break;
				case 5: clip = sound5; break;
				case 6: clip = sound6; break;
				default: clip = sound1; break;
				}
				
				if (clip != null && aud != null) {
					aud.PlayOneShot( clip );
				}
			}
		} else {
			Transform tr = blocks.GetChild(0);
			// Reparenting takes the brick out of blocks, so the next index 0 is a new brick and
			// childCount eventually reaches 0.
			tr.parent = this.transform;
			tr.rigidbody2D.isKinematic = false;
			Destroy(tr.gameObject, destroyTime);
		}
	}

}
