/*
 * A trigger gives a random chance to show the Enemy's child "Child" and set its isShow animator
 * flag for showTime seconds. Update then hides it again. With oneShot set, only the first
 * successful roll takes effect.
 */
using UnityEngine;

public class ScarePlayer : MonoBehaviour {
	public int chance = 50;
	public float showTime = 6f;
	public GameObject Enemy;
	public AudioClip sound;
	public bool animateChild;
	public bool oneShot;

	private GameObject Child;
	private Animator anim;
	private float curTime;
	private bool hasUsed;

	void Start () {
		Child = Enemy.transform.FindChild ("Child").gameObject;
		if (animateChild)
			anim = Child.GetComponent<Animator> ();
		else
			anim = Enemy.GetComponent<Animator> ();

		anim.SetBool ("isShow", false);
	}

	void OnTriggerEnter2D(Collider2D collider) {
		// hasUsed is set only on a successful roll, so failed rolls do not use up a oneShot
		// trigger.
		if (oneShot && hasUsed)
			return;

		// The int overload excludes 100, so dice is 1 to 99. A chance of 50 succeeds 50 times in
		// 99, and 99 or more always succeeds.
		int dice = Random.Range(1, 100);
		if (dice <= chance) {
			curTime = showTime;
			Child.SetActive (true);
			anim.SetBool ("isShow", true);
			hasUsed = true;

			if(sound != null)
				AudioSource.PlayClipAtPoint(sound, Camera.main.transform.position, 1.0f);
		}
	}

	void Update () {
		if (curTime > 0) {
			curTime -= Time.deltaTime;
		} else if(Child.activeSelf) {
			anim.SetBool ("isShow", false);
			Child.SetActive (false);
		}
	}

} // End Class
