/*
 * Destroys the shot delayTime seconds after it spawns. On any collision it is also destroyed early
 * when destroyOnCollision is set or when the spawned player clone's Runes reports hasLife.
 */
using UnityEngine;

public class DestroyShot : MonoBehaviour {
	public float delayTime = 2f;
	public bool destroyOnCollision;

	void Start () {
		Destroy (gameObject, delayTime);
	}

	void OnCollisionEnter2D (Collision2D collision) {
		GameObject instancePlayer;
		try {
			// Any failure in this lookup chain is caught and treated as no player found.
			instancePlayer = GameObject.Find(Camera.main.GetComponent<GameManager>().player.name + "(Clone)");
		} catch {
			instancePlayer = null;
		}

		if (destroyOnCollision || (instancePlayer != null && instancePlayer.GetComponent<Runes>().hasLife)) {
			Destroy (gameObject);
		}
	}

} // End Class
