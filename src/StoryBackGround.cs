using System.Collections;
using UnityEngine;

/// <summary>
/// One layer drawn over a story's background image. Keys: "LayerCode" (the sprite's name in the
/// background's challenge bundle) and "Loc" ("x,y" or "{x, y}": the layer's place, counted
/// rightward and downward from the top-left corner of the view).
/// </summary>
public class StoryBackGround
{
	public string LayerCode;
	public Vector2 Loc;

	public StoryBackGround(Hashtable data)
	{
		LayerCode = HashTableValues.GetText(data, "LayerCode");
		Vector3 location = HashTableValues.GetVector(data, "Loc");
		Loc = new Vector2(location.x, location.y);
	}
}
