using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One story of a story file. Keys: "story_id" (the number episodes and missions ask for),
/// "background_image_id" (the background sprite, "C" and a number that picks its challenge
/// bundle), "BackgroundLayers" (an array of StoryBackGround dicts), "Characters" (an array of
/// StoryCharacter dicts) and "Scenes" (an array of StoryScene dicts, played in that order).
/// </summary>
public class StoryData
{
	public int story_id;
	public string background_image_id;
	public List<StoryBackGround> BackgroundLayers;
	public List<StoryCharacter> Characters;
	public List<StoryScene> Scenes;

	public StoryData(Hashtable data)
	{
		story_id = HashTableRetrieval.GetInt(data, "story_id");
		background_image_id = HashTableValues.GetText(data, "background_image_id");

		BackgroundLayers = new List<StoryBackGround>();
		foreach (object layer in HashTableRetrieval.GetArray(data, "BackgroundLayers"))
		{
			BackgroundLayers.Add(new StoryBackGround(layer as Hashtable));
		}

		Characters = new List<StoryCharacter>();
		foreach (object character in HashTableRetrieval.GetArray(data, "Characters"))
		{
			Characters.Add(new StoryCharacter(character as Hashtable));
		}

		Scenes = new List<StoryScene>();
		foreach (object scene in HashTableRetrieval.GetArray(data, "Scenes"))
		{
			Scenes.Add(new StoryScene(scene as Hashtable, Scenes.Count));
		}
	}
}
