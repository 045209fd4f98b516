/*
 * Stays passable unless it is the shared downObject. That one turns solid once the player stops
 * rising and is not going down, and leaving its trigger clears isGoDown.
 */
using UnityEngine;

public class WisePlatformLite : MonoBehaviour
{
	void Update ()
	{
		if (Constants.downObject != this.transform)
		{
			collider2D.isTrigger = true;
		}
		else
		{
			if (Constants.player.rigidbody2D.velocity.y <= 0 && !Constants.isGoDown)
			{
				collider2D.isTrigger = false;
			}
		}
	}
	void OnTriggerExit2D (Collider2D	collider)
	{
		Constants.isGoDown = false;
	}
}
