/*
 * Shows one child object per collected bonus part, read from seven flags in Constants, when the
 * object starts. With no part collected the whole object is switched off. With all seven
 * collected, the parts and BG are hidden and the LevelBonus child is shown instead.
 */
using UnityEngine;

public class BonusControl : MonoBehaviour 
{
	void Start() 
	{
		// With no flag set there is nothing to show, so returning here also skips every FindChild
		// lookup below.
		if (!Constants.bonusPart1 && !Constants.bonusPart2 && !Constants.bonusPart3 && !Constants.bonusPart4 && 
			!Constants.bonusPart5 && !Constants.bonusPart6 && !Constants.bonusPart7)
		{
			gameObject.SetActive(false);
			return;
		}
		if (Constants.bonusPart1) transform.FindChild("Part1").gameObject.SetActive(true);
		if (Constants.bonusPart2) transform.FindChild("Part2").gameObject.SetActive(true);
		if (Constants.bonusPart3) transform.FindChild("Part3").gameObject.SetActive(true);
		if (Constants.bonusPart4) transform.FindChild("Part4").gameObject.SetActive(true);
		if (Constants.bonusPart5) transform.FindChild("Part5").gameObject.SetActive(true);
		if (Constants.bonusPart6) transform.FindChild("Part6").gameObject.SetActive(true);
		if (Constants.bonusPart7) transform.FindChild("Part7").gameObject.SetActive(true);

		// When all seven parts are held, this block undoes the activations just made above and
		// swaps the pieces for the single LevelBonus child.
		if (Constants.bonusPart1 && Constants.bonusPart2 && Constants.bonusPart3 && Constants.bonusPart4 && 
			Constants.bonusPart5 && Constants.bonusPart6 && Constants.bonusPart7)
		{
			transform.FindChild("Part1").gameObject.SetActive(false);
			transform.FindChild("Part2").gameObject.SetActive(false);
			transform.FindChild("Part3").gameObject.SetActive(false);
			transform.FindChild("Part4").gameObject.SetActive(false);
			transform.FindChild("Part5").gameObject.SetActive(false);
			transform.FindChild("Part6").gameObject.SetActive(false);
			transform.FindChild("Part7").gameObject.SetActive(false);
			transform.FindChild("BG").gameObject.SetActive(false);
			transform.FindChild("LevelBonus").gameObject.SetActive(true);
		}
	}
}
