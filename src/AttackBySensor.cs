/*
 * Keeps an attack cooldown for a trigger sensor and mirrors it into the enemy Animator's
 * AttackTime float. Entering the trigger after the cooldown has run out restarts it at delay and
 * plays AttackSound. Leaving the trigger zeroes only the animator value.
 */
using UnityEngine;

public class AttackBySensor : MonoBehaviour {
	public float delay = 3f;
	public GameObject enemy;
	public AudioClip AttackSound;

	private Animator anim;
	private float currDelay;

	void Start () {
		anim = enemy.GetComponent<Animator> ();
		anim.SetFloat ("AttackTime", currDelay);
	}

	void Update() {
		if (currDelay > 0) {
			currDelay -= Time.deltaTime;
			anim.SetFloat ("AttackTime", currDelay);
		}
	}

	void OnTriggerEnter2D(Collider2D collider) {
		if (currDelay <= 0) {
			currDelay = delay;
			anim.SetFloat ("AttackTime", currDelay);

			AudioSource aud = transform.GetComponent<AudioSource>();
			if (AttackSound != null && aud != null) {
				aud.PlayOneShot (AttackSound);
			}
		}
	}

	void OnTriggerExit2D(Collider2D collider) {
		// currDelay keeps counting down in Update, so re-entering still waits out the remaining
		// cooldown.
		anim.SetFloat ("AttackTime", 0);
	}

} // End Class
