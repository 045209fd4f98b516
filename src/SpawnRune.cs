/*
 * Any trigger entry starts a spawnDelay countdown; when it reaches zero, one Rune is created at
 * Spawn, and hasUsed stops any further spawns.
 */
using UnityEngine;

public class SpawnRune : MonoBehaviour 
{
	public GameObject Rune;
	public Transform Spawn;

	public float spawnDelay = 1;
	
	bool isSpawned = false;
	bool hasUsed = false;
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		isSpawned = true;
	}
	
	void Update ()
	{
		if (hasUsed) return;
		if (isSpawned) spawnDelay -= Time.deltaTime;
		if (spawnDelay <= 0)
		{
			Instantiate(Rune, Spawn.position, Quaternion.identity);
			hasUsed = true;
		}
	}
}
