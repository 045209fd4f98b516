/*
 * Drags the map sideways with one touch on Android and iPhone, or with the left mouse button
 * elsewhere, keeping x between minPosX and maxPosX. On those phones Escape loads Menu.
 */
using UnityEngine;

public class SlideMap : MonoBehaviour
{
	private Vector2 currPos;
	private Vector2 startPos;
	private int touchCount;
	private bool moving = false;

	public float minPosX = -11.0f;
	public float maxPosX = 11.0f;

	public float scale = 1000.0f;

	private bool isPlatformGame;
 
	// Use this for initialization
	void Start()
	{
		if (Application.platform == RuntimePlatform.Android ||
		    Application.platform == RuntimePlatform.IPhonePlayer) {
			isPlatformGame = true;
		}

		int n = this.transform.GetComponent<MapButtons>().selectedLevel;
		if (n > 0) {
			// Shifts left by a twentieth of the range per level after the first: the defaults with
			// level 3 give 22 * 2 / 20 = 2.2.
			float scaled = this.transform.position.x - (maxPosX - minPosX) * (n - 1) / 20.0f;
			this.transform.position = new Vector3(scaled, this.transform.position.y, this.transform.position.z);
		}

	}
	
	// Update is called once per frame
	void Update()
	{
		// Platform Game
		if (isPlatformGame) {
			if (Input.GetKey(KeyCode.Escape))
				Application.LoadLevel("Menu");
		
			if (Input.touchCount > 0) {
				touchCount = Input.touchCount;
				currPos = Input.GetTouch(0).position;
				
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					moving = true;
					startPos = Input.GetTouch(0).position;
				} else if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch (0).phase == TouchPhase.Ended) {
					moving = false;
				}
			}
		} else {
			currPos = Input.mousePosition;
			
			if (Input.GetMouseButtonDown(0)) {
				startPos = Input.mousePosition;
				moving = true;
			} else if (Input.GetMouseButtonUp(0)) {
				moving = false;
			}
		}

		if (moving) {
			// The clamp only feeds the test below, which moves the map once the pointer is
			// anywhere away from its press point.
			float distance = Mathf.Clamp(Vector2.Distance(startPos, currPos), 0.0f, 1.0f);
			if (distance > 0) {
				// The offset from the press point is added every frame, not the per-frame change:
				// holding 100 pixels right moves 0.1 units per frame at scale 1000.
				float scaled = this.transform.position.x + (currPos.x - startPos.x) / scale;
				this.transform.position = new Vector3(Mathf.Clamp(scaled, minPosX, maxPosX), this.transform.position.y, this.transform.position.z);
			}
		}

	}

}
