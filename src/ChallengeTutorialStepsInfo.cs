using System.Collections;
using UnityEngine;

/// <summary>
/// One step of a challenge tutorial (the "IntroChallengeTutorial" array of
/// ChallengeTutorial_SpaceCombat.plist or the "newChallengeTutorial" array of
/// NewChallenge_Tutorial.plist). Keys: "tutorialIndex", "description", "descriptionPosition",
/// "popUpStyle" (a Const.TUTORIAL_POPUP_DIRECTION number), "popupActionDescription",
/// "arrowDirection" (degrees), "arrowPosition", "charecterId" (sic; the enemy to point at, -1 for
/// none), "fireCharecterId" (1 makes an enemy fire), "iconType" (an ECubeType number, -1 for none),
/// "trigger" ("progressBarUpdate", "stopTimerPopUp", "StopTutorial" or empty), "triggerType"
/// ("officerHeal" or empty) and "triggerValue". Positions are written "x,y" or "{x, y}".
/// A value: before any step is read, TutorialController's touch handler reads index 0 from it.
/// </summary>
public struct ChallengeTutorialStepsInfo
{
	public int tutorialIndex;
	public string description;
	public Vector3 descriptionPosition;
	public int popUpStyle;
	public string popupActionDescription;
	public int arrowDirection;
	public Vector3 arrowPosition;
	public string charecterId;
	public int fireCharecterId;
	public int iconType;
	public string trigger;
	public string triggerType;
	public int triggerValue;

	public ChallengeTutorialStepsInfo(Hashtable step)
	{
		tutorialIndex = HashTableRetrieval.GetInt(step, "tutorialIndex");
		description = HashTableValues.GetText(step, "description");
		descriptionPosition = HashTableValues.GetVector(step, "descriptionPosition");
		popUpStyle = HashTableRetrieval.GetInt(step, "popUpStyle");
		popupActionDescription = HashTableValues.GetText(step, "popupActionDescription");
		arrowDirection = HashTableRetrieval.GetInt(step, "arrowDirection");
		arrowPosition = HashTableValues.GetVector(step, "arrowPosition");
		charecterId = step.ContainsKey("charecterId") ? step["charecterId"].ToString() : "-1";
		fireCharecterId = HashTableRetrieval.GetInt(step, "fireCharecterId");
		iconType = HashTableRetrieval.GetInt(step, "iconType", (int)ECubeType.NONE);
		trigger = HashTableValues.GetText(step, "trigger");
		triggerType = HashTableValues.GetText(step, "triggerType");
		triggerValue = HashTableRetrieval.GetInt(step, "triggerValue");
	}
}
