/*
 * Launches whatever collides with this object. Its velocity is zeroed, a force of (jumpSpeed,
 * jumpPower) is added, the isJump animator flag stays set until contact ends, and one of three
 * clips plays at random.
 */
using UnityEngine;

public class SuperJump : MonoBehaviour 
{
	public float jumpPower = 1200;
	public float jumpSpeed = 5;
	public AudioClip Fire1;
	public AudioClip Fire2;
	public AudioClip Fire3;
	
	Animator anim;
	
	void Start () 
	{
		anim = GetComponent<Animator>();
		anim.SetBool("isJump", false);
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		// Velocity is cleared first, so the launch is the same whatever speed the body arrived
		// with.
		collision.transform.rigidbody2D.velocity = Vector2.zero;
		collision.transform.rigidbody2D.AddForce(new Vector2(jumpSpeed, jumpPower));
		anim.SetBool("isJump", true);
		AudioClip clip;
		// Random.Range with int arguments excludes the upper bound, so rnd is 1, 2 or 3.
		int rnd = Random.Range(1, 4);	// Выбор случайного аудио
		switch (rnd)
		{
			case 1: clip = Fire1; break;
			case 2: clip = Fire2; break;
			case 3: clip = Fire3; break;
			default: clip = Fire1; break;
		}
		AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
	}
	
	void OnCollisionExit2D(Collision2D collision)
	{
		anim.SetBool("isJump", false);
	}
}
