using System.Collections;
using UnityEngine;

/// <summary>
/// One step of the ship tutorial (TutorialSteps.plist): a stage dict of the "TutorialSteps" array
/// and the index of the step in its "Steps" array. Keys of a step: "arrowDirection" (degrees),
/// "arrowPosition", "popupStyle" (a Const.TUTORIAL_POPUP_DIRECTION number), "popupDescription",
/// "popupDescriptionPosition", "popupActionDescription", "popupActionTextPosition" and
/// "triggerObjectName" (the object whose tap ends the step). Positions are written "x,y" or
/// "{x, y}" (z optional).
/// </summary>
public class TutorialStepInfo
{
	public int arrowDirection;
	public Vector3 arrowPosition;
	public int popupStyle;
	public string popupDescription;
	public Vector3 popupDescriptionPosition;
	public string popupActionDescription;
	public Vector3 popupActionTextPosition;
	public string triggerObjectName;

	public TutorialStepInfo(Hashtable stage, int stepIndex)
	{
		Hashtable step = ((ArrayList)stage["Steps"])[stepIndex] as Hashtable;
		arrowDirection = HashTableRetrieval.GetInt(step, "arrowDirection");
		arrowPosition = HashTableValues.GetVector(step, "arrowPosition");
		popupStyle = HashTableRetrieval.GetInt(step, "popupStyle");
		popupDescription = HashTableValues.GetText(step, "popupDescription");
		popupDescriptionPosition = HashTableValues.GetVector(step, "popupDescriptionPosition");
		popupActionDescription = HashTableValues.GetText(step, "popupActionDescription");
		popupActionTextPosition = HashTableValues.GetVector(step, "popupActionTextPosition");
		triggerObjectName = HashTableValues.GetText(step, "triggerObjectName");
	}
}
