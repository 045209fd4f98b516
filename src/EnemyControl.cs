/*
 * Drives a walking enemy that patrols between its starting x and a point distance units to the
 * left. When hasFire is set and its collider is inside the main camera's view frustum, it
 * alternates between firing and walking. MoveObject sets the horizontal velocity from the facing.
 * CreateFireShot spawns a mirrored, pushed shot at the child "Shot".
 */
using UnityEngine;

public class EnemyControl : MonoBehaviour {
	public float maxSpeed = 4f;
	public bool isFacingRight = false;
	public float distance = 10f;
	public float fireDelay = 2f;
	public float fireTime = 1f;
	public float shotForce = 1f;
	public bool hasFire;
	public GameObject Shot;
	public AudioClip FireSound;

	private float posX;
	private float curFireDelay;
	private float curFireTime;
	private bool isFire;
	private bool catchTarget;
	private Animator anim;
	private Plane[] planes;

	void Start () {
		anim = GetComponent<Animator>();
		// The starting x is the patrol anchor used by the turn test in Update.
		posX = transform.position.x;
		curFireDelay = fireDelay;
		curFireTime = 0;
	}
	
	void Update () {
		if (hasFire) {
			// Visibility is recomputed only when hasFire is set; otherwise catchTarget keeps its
			// default false.
			planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);       
			if (GeometryUtility.TestPlanesAABB(planes, gameObject.collider2D.bounds)) {
				catchTarget = true;
			} else {
				catchTarget = false;
			}
		}

		if (distance > 0) {
			// Take posX 0 and distance 10. Facing left, the enemy turns once x < -10; facing
			// right, it turns once x > 0. A distance of 0 or less disables turning.
			if ((!isFacingRight && posX-transform.position.x > distance) || (isFacingRight && transform.position.x > posX))
				Flip ();
		}

		if (hasFire && catchTarget) {
			// curFireDelay starts at fireDelay, so the first shot waits that long while on screen.
			// After firing, MoveObject is skipped for fireTime seconds. The delay then counts down
			// only while walking. With fireDelay 2 and fireTime 1, shots come roughly every 3 s.
			if (curFireDelay <= 0) {
				isFire = true;
				CreateFireShot();
				curFireDelay = fireDelay;
				curFireTime = fireTime;
			} else if (curFireTime <= 0) {
				isFire = false;
				MoveObject ();
			}

			if (isFire) {
				curFireTime -= Time.deltaTime;
			} else {
				curFireDelay -= Time.deltaTime;
			}
			anim.SetBool ("isFire", isFire);
		} else {
			MoveObject ();
		}
	}

	void CreateFireShot() {
		GameObject shotInstance = Instantiate(Shot, transform.FindChild("Shot").position, Quaternion.identity) as GameObject;
		// The shot's x scale is negated when facing right, and the push follows the facing.
		shotInstance.transform.localScale = new Vector3((isFacingRight ? -1 : 1) * shotInstance.transform.localScale.x, shotInstance.transform.localScale.y, shotInstance.transform.localScale.z);
		shotInstance.rigidbody2D.AddForce (new Vector2((isFacingRight ? 1 : -1) * shotForce, 0));

		AudioSource aud = transform.GetComponent<AudioSource>();
		if (FireSound != null && aud != null) {
			aud.PlayOneShot(FireSound);
		}
	}

	void MoveObject() {
		rigidbody2D.velocity = new Vector2((!isFacingRight ? -1 : 1) * maxSpeed, rigidbody2D.velocity.y);
	}

	void Flip() {
		isFacingRight = !isFacingRight;
		
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}

} // End Class
