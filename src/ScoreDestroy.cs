/*
 * Destroys its object after showTime seconds, 0.8 by default.
 */
using UnityEngine;

public class ScoreDestroy : MonoBehaviour 
{
	public float showTime = 0.8f;
		
	void Start () 
	{
		
	}
	
	void Update () 
	{
		showTime -= Time.deltaTime;
		if (showTime < 0) Destroy(gameObject);
	}
}
