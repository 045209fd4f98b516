/*
 * A rune pickup. On collision it shows runeText in a popup, plays the sound and destroys itself.
 * For each enabled rune flag it calls the matching Runes method on the colliding object, passing
 * runeTime and runeValue. Several flags may be set at once, and each then grants its rune in the
 * order written.
 */
using UnityEngine;

public class EatRune : MonoBehaviour {
	public Transform scoreText;
	public string runeText;
	public float runeTime;
	public float runeValue;
	public AudioClip sound;
	public bool ImmortalRune;
	public bool SpeedRune;
	public bool PowerRune;
	public bool SlowRune;
	public bool ReachRune;
	public bool LightRune;
	public bool LifeRune;

	private float positionZ = -0.5f;

	void OnCollisionEnter2D(Collision2D collision) {
		Transform scoreTextInstance = Instantiate(scoreText, transform.position, Quaternion.identity) as Transform;
		AudioSource.PlayClipAtPoint(sound, Camera.main.transform.position, 1.0f);
		
		// Unity defers Destroy until the end of the frame, so the rest of this method still runs.
		Destroy(gameObject);

		// A collider without Runes still gets the popup and sound, but receives no rune.
		Runes player = collision.transform.GetComponent<Runes> ();
		if (player != null && ImmortalRune) {
			player.GetImmortalRune (runeTime, runeValue);
		}
		if (player != null && SpeedRune) {
			player.GetSpeedRune (runeTime, runeValue);
		}
		if (player != null && PowerRune) {
			player.GetPowerRune (runeTime, runeValue);
		}
		if (player != null && SlowRune) {
			player.GetSlowRune (runeTime, runeValue);
		}
		if (player != null && ReachRune) {
			player.GetReachRune (runeTime, runeValue);
		}
		if (player != null && LightRune) {
			player.GetLightRune (runeTime, runeValue);
		}
		if (player != null && LifeRune) {
			player.GetLifeRune (runeTime, runeValue);
		}

		scoreTextInstance.position = new Vector3 (scoreTextInstance.position.x, scoreTextInstance.position.y, positionZ);
		scoreTextInstance.GetChild (0).GetComponent<TextMesh> ().text = runeText;
	}

} // End Class
