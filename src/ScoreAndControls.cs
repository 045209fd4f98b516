/*
 * Keeps the level's score, fruit count and clock, and draws score and time as outlined labels
 * every frame. The clock counts up once gameStarted is true, or counts down from timerSecs when
 * that is non-zero. When a countdown reaches zero, it calls EndLevel(true) on EndPoint and
 * SetPause(false) on the camera's Pause.
 */
using UnityEngine;

public class ScoreAndControls : MonoBehaviour 
{
	public Transform fruitsLayer;
	public int totalScore = 0;
	GUISkin skin;
	float startTime;
	float currentTime;
	public int totalFruits;
	public int collectedFruits;
	public string showTime;
	public float timerSecs = 0;
	public int bonusPartNumber;
	public bool gameStarted = false;
	bool timerOn = false;
	
	void Start () 
	{
		skin = Constants.ScoreSkin;

		if (timerSecs == 0) showTime = "00:00";
		else
		{
			currentTime = timerSecs;
			timerOn = true;
		}
		totalScore = 0;
		startTime = Time.fixedTime;
		// The fruit total is the child count of fruitsLayer at start. AddScore raises
		// collectedFruits by one per call, whatever points it adds.
		totalFruits = fruitsLayer.childCount;
	}
	
	void Update () 
	{
		if (gameStarted)
		{
			// Time.fixedTime is used on both sides of the subtraction, so the clock advances in
			// fixed-step increments.
			if (timerOn) currentTime = timerSecs - (Time.fixedTime - startTime); // Таймер вниз
			else currentTime = Time.fixedTime - startTime;
			
			if ((timerOn) && (currentTime <= 0))		//	Если таймер и время закончилось - game over
			{
				GameObject.Find("EndPoint").transform.GetComponent<EndGame>().EndLevel(true);
				Camera.main.GetComponent<Pause>().SetPause(false);
			}
		}
		else startTime = Time.fixedTime;		// Пока не стартовала игра - засекачиваем от последнего старта
	}
	
	public void AddScore(int currentScore)
	{
		totalScore += currentScore;
		collectedFruits ++;
	}
	
	void OnGUI()
	{
		string currentScoreStr = totalScore.ToString();
		// Pads the score to eight digits, so 1234 becomes 00001234; longer scores are left as they
		// are.
		while (currentScoreStr.Length < 8)
		{
			currentScoreStr = "0" + currentScoreStr;
		}

		// A character cell is 70% of the Box font size. The score box is eight cells wide at the
		// right edge, and the time box is five cells wide at the left.
		float width = skin.GetStyle("Box").fontSize * 0.7f;
		float height = skin.GetStyle("Box").fontSize;
		float margin = Screen.height * 0.01f;

		showTime = ConvertTime(currentTime);

		DrawOutline(new Rect(Screen.width - 8*width - margin, margin, 8 * width, height), currentScoreStr, skin.GetStyle("Box"), Color.black, 3);
		DrawOutline(new Rect(margin, margin, 5 * width, height), showTime, skin.GetStyle("Box"), Color.black, 3);
	}
	
	string ConvertTime(float time)
	{
		string returnedTime;
		
		int min = 0;
		int sec = 0;
		
		// For example, 125.7 seconds gives min 2 and sec 5, shown as 02:05.
		min = (int)(time / 60);		// Из общего времени вычисляем минуты
		sec = (int)(time % 60);		// Из общего времени вычисляем секунды
		
		if (min.ToString().Length == 1) returnedTime = "0" + min.ToString(); else returnedTime = min.ToString();
		returnedTime += ":";		// Минуты и секунды разделяем двоеточием
		if (sec.ToString().Length == 1) returnedTime = returnedTime + "0" + sec.ToString(); else returnedTime = returnedTime + sec.ToString();
		
		return returnedTime;
	}

	/// <summary>
	/// Draws the text four times in outColor, shifted left, right, up and down, then once in the
	/// style's own colour at the original spot, restoring that colour afterwards. With width 3, the
	/// x offsets are -1 and +2, and the y offsets are -1 and +2.
	/// </summary>
	public static void DrawOutline(Rect position, string text, GUIStyle style, Color outColor, int width)
	{
		var textColor = style.normal.textColor;
		style.normal.textColor = outColor;
		position.x -= 1;
		GUI.Label(position, text, style);
		position.x += width;
		GUI.Label(position, text, style);
		position.x -= width - 1;
		position.y -= 1;
		GUI.Label(position, text, style);
		position.y += width;
		GUI.Label(position, text, style);
		position.y -= width - 1;
		style.normal.textColor = textColor;
		GUI.Label(position, text, style);
	}
}
