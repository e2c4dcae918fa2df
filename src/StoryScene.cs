using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One scene of a story. Keys: "Index" (its number; the scene's place in the story, counted from
/// 0, when missing), "SceneDuration" (whole seconds), "isShakeEnable" ("1" shakes the screen) and
/// "Characters" (an array of StorySceneCharacter dicts).
/// </summary>
public class StoryScene
{
	public int Index;
	public int SceneDuration;
	public string isShakeEnable;
	public List<StorySceneCharacter> Characters;

	public StoryScene(Hashtable data, int position)
	{
		Index = HashTableRetrieval.GetInt(data, "Index", position);
		SceneDuration = HashTableRetrieval.GetInt(data, "SceneDuration");
		isShakeEnable = HashTableValues.GetText(data, "isShakeEnable");
		Characters = new List<StorySceneCharacter>();
		foreach (object character in HashTableRetrieval.GetArray(data, "Characters"))
		{
			Characters.Add(new StorySceneCharacter(character as Hashtable));
		}
	}

	/// <summary>
	/// The first character of the scene with the given id, or null when the scene has none.
	/// </summary>
	public StorySceneCharacter FindCharacterByStringID(string id)
	{
		return Characters.Find(x => x.OfficerId == id);
	}
}
