/*
 * Tracks seven timed power-ups on the player, each with a flag and a countdown in seconds. A Get
 * method sets the flag and timer and applies its effect: a layer change, a scaled maxSpeed or
 * jumpForce on PlayerControl, Time.timeScale, the reach multiplier, or the BonusLight child. The
 * matching Destroy method clears both and restores the base value. Update counts the timers down,
 * ends runes whose time is up, and recounts the active runes, so OnGUI can draw their icons as a
 * centred row with a rounded-up seconds label under each.
 */
using UnityEngine;

public class Runes : MonoBehaviour 
{
	public Texture texRuneImmortal;
	public Texture texRuneSpeed;
	public Texture texRunePower;
	public Texture texRuneSlow;
	public Texture texRuneReach;
	public Texture texRuneLight;
	public Texture texRuneLife;
	/// <summary>
	/// Multiplier read by fruit collection; reset to 1 when the reach rune ends.
	/// </summary>
	[HideInInspector] public float runeReachValue = 1f;
	public bool hasImmortal = false; // immortal player
	public bool hasSpeed = false; // speed multiplier
	public bool hasPower = false; // jump power multiplier
	public bool hasSlow = false; // slow the rate and flow of time
	public bool hasReach = false; // increase the distance to collect the fruits
	public bool hasLight = false; // increase the distance to see the fruits
	public bool hasLife = false; // extra life
		
	GUISkin skin;
	float aspect;
	/// <summary>
	/// Remaining seconds per rune. Update lowers them by Time.deltaTime, so they follow
	/// Time.timeScale, including while the slow rune is active.
	/// </summary>
	float curTimeImmortal = 0;
	float curTimeSpeed = 0;
	float curTimePower = 0;
	float curTimeSlow = 0;
	float curTimeReach = 0;
	float curTimeLight = 0;
	float curTimeLife = 0;
	/// <summary>
	/// These base values are captured once in Start. Get multiplies the base rather than the
	/// current value, so a second speed rune replaces the boost instead of stacking on it.
	/// </summary>
	float playerSpeedValue;
	float playerPowerValue;
	/// <summary>
	/// A single Particle child is shared by the immortal, speed and power runes: getting any of
	/// them turns it on, and ending any one of them turns it off.
	/// </summary>
	Transform particles;
	/// <summary>
	/// Number of active runes. It is recomputed at the end of every Update, and OnGUI uses it to
	/// choose where the row starts.
	/// </summary>
	int runesCount = 0;
	
	void Start() 
	{
		skin = Constants.ScoreSkin;
		aspect = Constants.aspect;
		playerSpeedValue = GetComponent<PlayerControl>().maxSpeed;
		playerPowerValue = GetComponent<PlayerControl>().jumpForce;
		// particles stays null when there is no Particle child, and every use checks for that.
		particles = transform.FindChild("Particle");
	}
	
	void Update ()
	{	
		// Timers are only lowered while positive, so a finished timer rests at zero or slightly
		// below. For example, a 5-second rune at 60 fps runs out after about 300 frames.
		if (curTimeImmortal > 0)
		{
			curTimeImmortal -= Time.deltaTime;
		}
		if (curTimeSpeed > 0) 
		{
			curTimeSpeed -= Time.deltaTime;
		}
		if (curTimePower > 0) 
		{
			curTimePower -= Time.deltaTime;
		}
		if (curTimeSlow > 0) 
		{
			curTimeSlow -= Time.deltaTime;
		}
		if (curTimeReach > 0) 
		{
			curTimeReach -= Time.deltaTime;
		}
		if (curTimeLight > 0) 
		{
			curTimeLight -= Time.deltaTime;
		}
		if (curTimeLife > 0) 
		{
			curTimeLife -= Time.deltaTime;
		}
		
		// Immortal, speed and power end once their timer is at or below zero; slow, reach, light
		// and life test for strictly below zero. Each Destroy resets the timer to 0, so a rune
		// ends only once.
		if (hasImmortal && (curTimeImmortal <= 0)) DestroyImmortalRune();
		if (hasSpeed && (curTimeSpeed <= 0)) DestroySpeedRune();
		if (hasPower && (curTimePower <= 0)) DestroyPowerRune();
		if (hasSlow && (curTimeSlow < 0)) DestroySlowRune();
		if (hasReach && (curTimeReach < 0)) DestroyReachRune();
		if (hasLight && (curTimeLight < 0)) DestroyLightRune();
		if (hasLife && (curTimeLife < 0)) DestroyLifeRune();
		
		// The count is rebuilt after the expiry checks, so a rune that ended this frame is not
		// counted in OnGUI.
		runesCount = 0;
		if (hasImmortal) runesCount++;
		if (hasSpeed) runesCount++;
		if (hasPower) runesCount++;
		if (hasSlow) runesCount++;
		if (hasReach) runesCount++;
		if (hasLight) runesCount++;
		if (hasLife) runesCount++;
	}
	
	public void GetImmortalRune(float runeTime, float runeValue)
	{
		hasImmortal = true;
		curTimeImmortal = runeTime;
		// Immortality is done by moving the object to the ImmortalPlayer layer, so its collisions
		// follow that layer's settings until DestroyImmortalRune puts it back on Player.
		gameObject.layer = LayerMask.NameToLayer("ImmortalPlayer");
		if (particles != null) particles.gameObject.SetActive(true);
	}
	
	public void DestroyImmortalRune()
	{
		hasImmortal = false;
		curTimeImmortal = 0;
		gameObject.layer = LayerMask.NameToLayer("Player");
		if (particles != null) particles.gameObject.SetActive(false);
	}
	
	public void GetSpeedRune(float runeTime, float runeValue)
	{
		hasSpeed = true;
		curTimeSpeed = runeTime;
		// For example, a base maxSpeed of 10 with runeValue 1.5 gives 15 until the rune ends.
		GetComponent<PlayerControl>().maxSpeed = playerSpeedValue * runeValue;
		if (particles != null) particles.gameObject.SetActive(true);
	}
	
	public void DestroySpeedRune()
	{
		hasSpeed = false;
		curTimeSpeed = 0;
		GetComponent<PlayerControl>().maxSpeed = playerSpeedValue;
		if (particles != null) particles.gameObject.SetActive(false);
	}
	
	public void GetPowerRune(float runeTime, float runeValue)
	{
		hasPower = true;
		curTimePower = runeTime;
		// jumpForce is scaled the same way; a base of 700 with runeValue 2 gives 1400 until
		// DestroyPowerRune restores 700.
		GetComponent<PlayerControl>().jumpForce = playerPowerValue * runeValue;
		if (particles != null) particles.gameObject.SetActive(true);
	}
	
	public void DestroyPowerRune()
	{
		hasPower = false;
		curTimePower = 0;
		GetComponent<PlayerControl>().jumpForce = playerPowerValue;
		if (particles != null) particles.gameObject.SetActive(false);
	}
	
	public void GetSlowRune(float runeTime, float runeValue)
	{
		hasSlow = true;
		curTimeSlow = runeTime;
		// This sets the global time scale, which slows every object and also these countdowns.
		// With runeValue 0.5, a 10-second rune lasts about 20 real seconds.
		Time.timeScale = runeValue;
	}
	
	public void DestroySlowRune()
	{
		hasSlow = false;
		curTimeSlow = 0;
		// Ending the rune always returns timeScale to 1.
		Time.timeScale = 1;
	}
	
	public void GetReachRune(float runeTime, float runeValue)
	{
		hasReach = true;
		curTimeReach = runeTime;
		runeReachValue = runeValue;
	}
	
	public void DestroyReachRune()
	{
		hasReach = false;
		curTimeReach = 0;
		runeReachValue = 1f;
	}
	
	public void GetLightRune(float runeTime, float runeValue)
	{
		hasLight = true;
		curTimeLight = runeTime;
		// FindChild expects a BonusLight child here and in DestroyLightRune.
		transform.FindChild("BonusLight").gameObject.SetActive(true);
	}
	
	public void DestroyLightRune()
	{
		hasLight = false;
		curTimeLight = 0;
		transform.FindChild("BonusLight").gameObject.SetActive(false);
	}
	
	public void GetLifeRune(float runeTime, float runeValue)
	{
		hasLife = true;
		// Only the flag and its timer change here; no other state is touched.
		curTimeLife = runeTime;
	}
	
	public void DestroyLifeRune()
	{
		hasLife = false;
		curTimeLife = 0;
	}
	
	void OnGUI()
	{
		// margin is 1% of the screen height, for example 8 at a height of 800. Each icon is drawn
		// at 1.5 times aspect of its texture size.
		float margin = Screen.height * 0.01f;
		float gap = 4f;
		float scale = 1.5f * aspect;
		float xpos = 0f;
		// Start x centres runesCount icons of width w with gaps g: the left edge is half the
		// screen width minus (n*w + (n-1)*g)/2. Example: 2 icons, w 60, g 4 gives centre minus 62.
		switch (runesCount)
		{
			case 0: 
				xpos = 0f;
				break;
			case 1: 
				// The start position uses texRuneImmortal's width for every slot, while drawing
				// uses each rune's own texture. With 3 icons of width 60 and a gap of 4, the row
				// starts 94 left of centre.
				xpos = Screen.width/2f - texRuneImmortal.width * scale/2;
				break;
			case 2: 
				xpos = Screen.width/2f - texRuneImmortal.width * scale - gap/2;
				break;
			case 3:
				xpos = Screen.width/2f - texRuneImmortal.width * scale - gap - texRuneImmortal.width * scale/2;
				break;
			case 4:
				xpos = Screen.width/2f - 2 * texRuneImmortal.width * scale - 1.5f * gap;
				break;
			case 5:
				xpos = Screen.width/2f - 2 * texRuneImmortal.width * scale - 2 * gap - texRuneImmortal.width * scale/2;
				break;
			case 6:
				xpos = Screen.width/2f - 3 * texRuneImmortal.width * scale - 2.5f * gap;
				break;
			case 7:
				xpos = Screen.width/2f - 3 * texRuneImmortal.width * scale - 3 * gap - texRuneImmortal.width * scale/2;
				break;
				
		}
		Rect boxPos, timePos;
		// Icons go in a fixed order, immortal through life. Each one moves xpos right by its width
		// plus gap, and its label rect sits directly below it with the same size.
		if (hasImmortal)
		{
			boxPos = new Rect(xpos, margin, texRuneImmortal.width * scale, texRuneImmortal.height * scale);
			timePos = new Rect(xpos, margin + texRuneImmortal.height * scale, texRuneImmortal.width * scale, texRuneImmortal.height * scale);
			xpos = xpos + texRuneImmortal.width * scale + gap;
			GUI.DrawTexture(boxPos, texRuneImmortal);
			// Mathf.Ceil shows 4.2 remaining seconds as 5, so the label reads 1 until the timer
			// reaches zero.
			ScoreAndControls.DrawOutline(timePos, Mathf.Ceil(curTimeImmortal).ToString(), skin.GetStyle("Rune"), Color.black, 2);
		}
		if (hasSpeed)
		{
			boxPos = new Rect(xpos, margin, texRuneSpeed.width * scale, texRuneSpeed.height * scale);
			timePos = new Rect(xpos, margin + texRuneSpeed.height * scale, texRuneSpeed.width * scale, texRuneSpeed.height * scale);
			xpos = xpos + texRuneSpeed.width * scale + gap;
			GUI.DrawTexture(boxPos, texRuneSpeed);
			ScoreAndControls.DrawOutline(timePos, Mathf.Ceil(curTimeSpeed).ToString(), skin.GetStyle("Rune"), Color.black, 2);
		}
		if (hasPower)
		{
			boxPos = new Rect(xpos, margin, texRunePower.width * scale, texRunePower.height * scale);
			timePos = new Rect(xpos, margin + texRunePower.height * scale, texRunePower.width * scale, texRunePower.height * scale);
			xpos = xpos + texRunePower.width * scale + gap;
			GUI.DrawTexture(boxPos, texRunePower);
			ScoreAndControls.DrawOutline(timePos, Mathf.Ceil(curTimePower).ToString(), skin.GetStyle("Rune"), Color.black, 2);
		}
		if (hasSlow)
		{
			boxPos = new Rect(xpos, margin, texRuneSlow.width * scale, texRuneSlow.height * scale);
			timePos = new Rect(xpos, margin + texRuneSlow.height * scale, texRuneSlow.width * scale, texRuneSlow.height * scale);
			xpos = xpos + texRuneSlow.width * scale + gap;
			GUI.DrawTexture(boxPos, texRuneSlow);
			ScoreAndControls.DrawOutline(timePos, Mathf.Ceil(curTimeSlow).ToString(), skin.GetStyle("Rune"), Color.black, 2);
		}
		if (hasReach)
		{
			boxPos = new Rect(xpos, margin, texRuneReach.width * scale, texRuneReach.height * scale);
			timePos = new Rect(xpos, margin + texRuneReach.height * scale, texRuneReach.width * scale, texRuneReach.height * scale);
			xpos = xpos + texRuneReach.width * scale + gap;
			GUI.DrawTexture(boxPos, texRuneReach);
			ScoreAndControls.DrawOutline(timePos, Mathf.Ceil(curTimeReach).ToString(), skin.GetStyle("Rune"), Color.black, 2);
		}
		if (hasLight)
		{
			boxPos = new Rect(xpos, margin, texRuneLight.width * scale, texRuneLight.height * scale);
			timePos = new Rect(xpos, margin + texRuneLight.height * scale, texRuneLight.width * scale, texRuneLight.height * scale);
			xpos = xpos + texRuneLight.width * scale + gap;
			GUI.DrawTexture(boxPos, texRuneLight);
			ScoreAndControls.DrawOutline(timePos, Mathf.Ceil(curTimeLight).ToString(), skin.GetStyle("Rune"), Color.black, 2);
		}
		if (hasLife)
		{
			boxPos = new Rect(xpos, margin, texRuneLife.width * scale, texRuneLife.height * scale);
			timePos = new Rect(xpos, margin + texRuneLife.height * scale, texRuneLife.width * scale, texRuneLife.height * scale);
			xpos = xpos + texRuneLife.width * scale + gap;
			GUI.DrawTexture(boxPos, texRuneLife);
			ScoreAndControls.DrawOutline(timePos, Mathf.Ceil(curTimeLife).ToString(), skin.GetStyle("Rune"), Color.black, 2);
		}
	}
}
