/*
 * Holds per-level data; MapButtons reads level from the tapped collider.
 */
using UnityEngine;

public class LevelNumber : MonoBehaviour 
{
	public int level;
	public string name;
	public string description;
	public string nameRUS;
	public string descriptionRUS;

	void Update()
	{
	}
}
