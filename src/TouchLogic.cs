/*
 * Turns touches on an on-screen GUI texture into held movement flags on the player. Each frame,
 * every touch that hits this object's guiTexture is dispatched by phase. A touch beginning sets
 * the flag named by buttonName, and a touch ending clears it, so the flag stays set while the
 * finger is down. player must be assigned by other code, since it is hidden from the Inspector.
 */
using UnityEngine;

public class TouchLogic : MonoBehaviour 
{
	[HideInInspector]
	public Transform	player;
	
	/// <summary>
	/// Must be exactly left, right, jump or down. Any other value makes touches on this object do
	/// nothing.
	/// </summary>
	public string		buttonName = string.Empty;

	void Update()
	{
		// With no touches, nothing changes, so the flags keep their last values.
		if (Input.touches.Length <= 0)
		{
			return;
		}
        
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (guiTexture != null)
            {
                if (guiTexture.HitTest(Input.GetTouch(i).position))
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        OnTouchBegan();
                    }

                    if (Input.GetTouch(i).phase == TouchPhase.Ended)
                    {
                        OnTouchEnded();
                    }

                    if (Input.GetTouch(i).phase == TouchPhase.Moved)
                    {
                        OnTouchMoved();
                    }

                    if (Input.GetTouch(i).phase == TouchPhase.Stationary)
                    {
                        OnTouchStayed();
                    }
                }
            }
        }
	}
	
	void OnTouchBegan()
	{
		if (buttonName == "left")
		{
			player.GetComponent<PlayerControl>().setLeft = true;
		}
		else if (buttonName == "right")
		{
            player.GetComponent<PlayerControl>().setRight = true;
		}
		else if (buttonName == "jump")
		{
			player.GetComponent<PlayerControl>().setJump = true;
		}
		else if (buttonName == "down")
		{
			player.GetComponent<PlayerControl>().setDown = true;
		}
	}
	
	void OnTouchEnded()
	{
		if (buttonName == "left")
		{
			player.GetComponent<PlayerControl>().setLeft = false;
		}
		else if (buttonName == "right")
		{
            player.GetComponent<PlayerControl>().setRight = false;
		}
		else if (buttonName == "jump")
		{
			player.GetComponent<PlayerControl>().setJump = false;
		}
		else if (buttonName == "down")
		{
			player.GetComponent<PlayerControl>().setDown = false;
		}
	}
	
	void OnTouchMoved()
	{
		
	}
	
	void OnTouchStayed()
	{
		
	}
}
