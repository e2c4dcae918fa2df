using System.Collections;
using UnityEngine;

/// <summary>
/// A character's part in one scene. Keys: "OfficerId" (the story character's id; ids containing
/// "of" are officers), "AnimationType" (the oc60 animation it plays, "oNNN"), "StartLoc" and
/// "EndLoc" ("x,y": where it walks from and to, "0,0" start meaning it stands at its end),
/// "isFlipped" (faces the other way) and "BubbleText" (what it says; empty for nothing).
/// </summary>
public class StorySceneCharacter
{
	public string OfficerId;
	public string AnimationType;
	public Vector2 StartLoc;
	public Vector2 EndLoc;
	public bool isFlipped;
	public string BubbleText;

	public StorySceneCharacter(Hashtable data)
	{
		OfficerId = HashTableValues.GetText(data, "OfficerId");
		AnimationType = HashTableValues.GetText(data, "AnimationType");
		Vector3 start = HashTableValues.GetVector(data, "StartLoc");
		StartLoc = new Vector2(start.x, start.y);
		Vector3 end = HashTableValues.GetVector(data, "EndLoc");
		EndLoc = new Vector2(end.x, end.y);
		isFlipped = HashTableRetrieval.GetBool(data, "isFlipped");
		BubbleText = HashTableValues.GetText(data, "BubbleText");
	}
}
