/*
 * A fruit pickup. On collision it awards objectScore through the camera's ScoreAndControls, shows
 * the value in a popup and plays one of three sounds at random. The value is scaled when the
 * colliding object carries an active reach rune.
 */
using UnityEngine;

public class EatFruit : MonoBehaviour {
	public int objectScore = 100;
	public Transform scoreText;
	public AudioClip sound1;
	public AudioClip sound2;
	public AudioClip sound3;
	
	private float positionZ = -0.5f;
	private int currentScore;
	private AudioClip sound;
	
	void OnCollisionEnter2D(Collision2D collision) {
		ScoreAndControls score = Camera.main.GetComponent <ScoreAndControls>();
		
		currentScore = objectScore;
		Runes rune = collision.transform.GetComponent<Runes>();
		if (rune != null && rune.hasReach)
			currentScore = (int)(currentScore*rune.runeReachValue);
		
		// The int overload of Random.Range excludes the maximum, so num is 1 to 3.
		int num = Random.Range (1, 4);
		switch (num) {
			case 1:
				sound = sound1;
				break;
			case 2:
				sound = sound2;
				break;
			case 3:
				sound = sound3;
				break;
			default:
				sound = sound1;
				break;
		}
		
		Transform scoreTextInstance = Instantiate(scoreText, transform.position, Quaternion.identity) as Transform;
		AudioSource.PlayClipAtPoint(sound, Camera.main.transform.position, 1.0f);
		
		Destroy(gameObject);
		
		score.AddScore(currentScore);
		
		scoreTextInstance.position = new Vector3 (scoreTextInstance.position.x, scoreTextInstance.position.y, positionZ);
		scoreTextInstance.GetChild (0).GetComponent<TextMesh> ().text = currentScore.ToString();
	}

} // End Class
