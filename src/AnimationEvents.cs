/*
 * Provides a SetAttack method that takes a bool; its body performs no action.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour {
	public void SetAttack(bool isAttack) {}

} // End Class
