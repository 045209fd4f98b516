/*
 * Drives a patrolling shooter from three rays cast from the eye each frame. Two rays go forward
 * over eyeRange and shotRange against the player mask, and one goes 3 units down against the
 * ground mask. The ray results choose the speed and set the seeTarget and canFire animator flags.
 * Missing ground under a moving enemy turns it around. A player in shot range runs the fire
 * countdown, and MoveObject then applies the chosen speed along the facing.
 */
using UnityEngine;

public class CannibalControl : MonoBehaviour {
	public LayerMask player;
	public LayerMask ground;
	public Transform eye;
	public GameObject shot;
	public AudioClip See;
	public AudioClip Fire1;
	public AudioClip Fire2;
	public AudioClip Fire3;
	public float eyeRange = 10.0f;
	public float shotRange = 6.0f;
	public float stepSpeed = 1.5f;
	public float runSpeed = 3.0f;
	public float shotForce = 0.5f;
	public float fireDelay = 1.5f;

	private AudioSource aud;
	private Animator anim;
	/// <summary>
	/// False at start, so the enemy first moves and looks toward negative x; Flip keeps this flag
	/// in step with the sprite's x scale.
	/// </summary>
	private bool isFacingRight = false;
	private float curFireDelay = 0;
	private float curSpeed;

	void Start () {
		curSpeed = stepSpeed;
		aud = transform.GetComponent<AudioSource>();
		anim = GetComponent<Animator> ();
		anim.SetFloat ("curFireDelay", curFireDelay);
	}

	// Update is called once per frame
	void Update () {
		// Editor-only debug lines that trace the sight, shot and ground rays.
		Debug.DrawLine (eye.position, new Vector2 (eye.position.x + (isFacingRight ? eyeRange : -eyeRange), eye.position.y), Color.blue);
		Debug.DrawLine (eye.position, new Vector2 (eye.position.x + (isFacingRight ? shotRange : -shotRange), eye.position.y), Color.red);
		Debug.DrawLine (eye.position, new Vector2 (eye.position.x, eye.position.y-3), Color.black);

		RaycastHit2D ray = Physics2D.Raycast(eye.position, isFacingRight ? Vector2.right : -Vector2.right, eyeRange, player);
		RaycastHit2D ray_shot = Physics2D.Raycast(eye.position, isFacingRight ? Vector2.right : -Vector2.right, shotRange, player);
		RaycastHit2D ray_ground = Physics2D.Raycast(eye.position, -Vector2.up, 3, ground);

		// Player seen but beyond shot range: run at runSpeed. The See clip plays only when
		// seeTarget was false before this frame, so it sounds once per sighting.
		if (ray.collider != null && ray_shot.collider == null) {
			if(!anim.GetBool("seeTarget")) {
				if (See != null && aud != null) {
					aud.PlayOneShot(See);
				}
			}

			curSpeed = runSpeed;
			anim.SetBool("seeTarget", true);
			anim.SetBool ("canFire", false);
		} else if (ray.collider == null && ray_shot.collider == null) {
			curSpeed = stepSpeed;
			anim.SetBool("seeTarget", false);
			anim.SetBool ("canFire", false);
		} else {
			curSpeed = 0;
			anim.SetBool("seeTarget", true);
			anim.SetBool ("canFire", true);
		}

		// A stopped enemy (curSpeed 0) never flips, so it keeps facing a player in shot range even
		// at a ledge.
		if (ray_ground.collider == null && curSpeed > 0) {
			Flip();
		}

		if (ray_shot.collider != null) {
			// curFireDelay starts at 0, so the first in-range frame fires at once. After that it
			// counts down only while the player stays in range. For example, with fireDelay 1.5
			// the next shot comes after about 1.5 s of in-range frames.
			if (curFireDelay <= 0) {
				curFireDelay = fireDelay;
 
				CreateFireShot ();
			} else {
				curFireDelay -= Time.deltaTime;
			}
			anim.SetFloat ("curFireDelay", curFireDelay);
		}
		
		MoveObject ();
	}

	void MoveObject() {
		rigidbody2D.velocity = new Vector2((isFacingRight ? 1 : -1) * curSpeed, rigidbody2D.velocity.y);
	}

	void CreateFireShot() {
		// The shot spawns at the child named "Eye". Its x scale is negated when facing right and
		// its force points along the facing.
		GameObject shotInstance = Instantiate(shot, transform.FindChild("Eye").position, Quaternion.identity) as GameObject;
		shotInstance.transform.localScale = new Vector3((isFacingRight ? -1 : 1) * shotInstance.transform.localScale.x, shotInstance.transform.localScale.y, shotInstance.transform.localScale.z);
		shotInstance.rigidbody2D.AddForce (new Vector2((isFacingRight ? 1 : -1) * shotForce, 0));

		AudioClip snd;
		// The int overload of Random.Range excludes the maximum, so num is 1, 2 or 3 and the
		// default branch only guards.
		int num = Random.Range (1, 4);
		switch (num) {
			case 1:
				snd = Fire1;
				break;
			case 2:
				snd = Fire2;
				break;
			case 3:
				snd = Fire3;
				break;
			default:
				snd = Fire1;
				break;
		}
		if (snd != null && aud != null) {
			aud.PlayOneShot(snd);
		}
	}

	void Flip() {
		isFacingRight = !isFacingRight;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

} // End Class
