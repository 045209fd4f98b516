/*
 * On collision, spawns a scoreText popup reading "BONUS PART n!" and plays the sound at the
 * camera. It then destroys the pickup and passes partNumber to the camera's ScoreAndControls.
 */
using UnityEngine;

public class EatBonusPart : MonoBehaviour {
	public Transform scoreText;
	public int partNumber;
	public AudioClip sound;

	private float positionZ = -0.5f;

	void OnCollisionEnter2D(Collision2D collision) {
		ScoreAndControls score = Camera.main.GetComponent <ScoreAndControls>();
		
		Transform scoreTextInstance = Instantiate(scoreText, transform.position, Quaternion.identity) as Transform;
		AudioSource.PlayClipAtPoint(sound, Camera.main.transform.position, 1.0f);
		
		Destroy(gameObject);
		
		score.bonusPartNumber = partNumber;

		// The popup keeps the pickup's x and y but always gets z -0.5.
		scoreTextInstance.position = new Vector3 (scoreTextInstance.position.x, scoreTextInstance.position.y, positionZ);
		// The label is the TextMesh on the popup's first child.
		scoreTextInstance.GetChild (0).GetComponent<TextMesh> ().text = "BONUS PART " + partNumber + "!";
	}

} // End Class
