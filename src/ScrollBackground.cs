/*
 * Moves a background in one of two ways: by scrolling its texture offset over time, or by placing
 * it between the borders' collider edges in proportion to the camera's x.
 */
using UnityEngine;

public class ScrollBackground : MonoBehaviour 
{
	public float speed;
	public Transform borders;
	public bool scrollByTime = true;

	float leftX;
	float rightX;
	float leftBgX;
	float rightBgX;
	float bgWidth;
	float camWidth;
	float percent;
	
	void Start () 
	{
		bgWidth = gameObject.renderer.bounds.size.x;
		Camera cam = Camera.main;
		camWidth = 2f * cam.orthographicSize * cam.aspect;
		BoxCollider2D bounds = borders.GetComponent<BoxCollider2D>();
		leftX = borders.position.x + bounds.center.x - bounds.size.x/2;
		rightX = borders.position.x + bounds.center.x + bounds.size.x/2;

		leftBgX = leftX + bgWidth/2;
		rightBgX = rightX - bgWidth/2;
	}

	void FixedUpdate () 
	{
		if (scrollByTime)
		{
			renderer.material.mainTextureOffset = new Vector2(Time.time * speed, 0);
		}
		else
		{
			Transform player = Camera.main.transform;

			// percent is 0 when the camera's left edge meets leftX and 1 when its right edge meets
			// rightX. Halfway gives 0.5, which centres the background between leftBgX and
			// rightBgX.
			percent = (player.position.x - (leftX + camWidth/2))/(rightX - camWidth/2 - (leftX + camWidth/2));
			transform.position = new Vector3(leftBgX + (rightBgX - leftBgX) * percent, player.position.y, transform.position.z);
		}
	}
}
