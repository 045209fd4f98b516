/*
 * Mirrors the object each time its vertical velocity changes sign, negating x scale when flipX is
 * set and otherwise y. Zero velocity keeps the current orientation.
 */
using UnityEngine;

public class FlipObject : MonoBehaviour {
	public bool flipX;
	private bool isFacingUp = true;

	void Update () {
		Vector2 velocity = rigidbody2D.velocity;
		if ((velocity.y < 0 && isFacingUp) || (velocity.y > 0 && !isFacingUp)) {
			Flip();
		}
	}

	void Flip() {
		isFacingUp = !isFacingUp;
		
		Vector3 theScale = transform.localScale;
		if (flipX)
			theScale.x *= -1;
		else
			theScale.y *= -1;
		transform.localScale = theScale;
	}

} // End Class
