/*
 * Lays out four on-screen GUITexture buttons every frame in viewport coordinates, so the layout
 * follows resolution changes. Each button is a square whose side is 12% of the screen width. Left
 * and right sit at the bottom left, and down and jump are stacked at the bottom right.
 */
using UnityEngine;

public class Controls : MonoBehaviour {
	private float scale = 0.12f;
	private float space = 0.02f;

	// Update is called once per frame
	void Update () {
		Transform bLeft  = transform.FindChild ("ButtonLeft");
		bLeft.guiTexture.pixelInset = new Rect(0, 0, Screen.width*scale, Screen.width*scale);
		bLeft.position = new Vector3(space, space, bLeft.position.z);

		Transform bRight = transform.FindChild ("ButtonRight");
		bRight.guiTexture.pixelInset = new Rect(0, 0, Screen.width*scale, Screen.width*scale);
		// For a screen 1000 px wide, a button is 120 px, or 0.12 of the width. The right button's
		// x is then 0.02 + 0.12 + 0.04 = 0.18.
		bRight.position = new Vector3(bLeft.position.x + bRight.guiTexture.pixelInset.width/Screen.width + 2*space, space, bRight.position.z);

		Transform bJump  = transform.FindChild ("ButtonJump");
		bJump.guiTexture.pixelInset = new Rect(0, 0, Screen.width*scale, Screen.width*scale);
		// Jump sits one button height plus 3·space above the bottom, directly over the down
		// button.
		bJump.position = new Vector3(1 - (bJump.guiTexture.pixelInset.width/Screen.width + space), bJump.guiTexture.pixelInset.height/Screen.height + 3*space, bJump.position.z);

		Transform bDown = transform.FindChild ("ButtonDown");
		bDown.guiTexture.pixelInset = new Rect(0, 0, Screen.width*scale, Screen.width*scale);
		bDown.position = new Vector3(1 - (bDown.guiTexture.pixelInset.width/Screen.width + space), space, bDown.position.z);
	}

}
