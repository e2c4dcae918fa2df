using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A story file of the stories bundle, as HashTableRetrieval parses it ("Parse" + file name): its
/// root dict holds "Stories", an array of StoryData dicts. A missing file has no stories.
/// </summary>
public class StoryFile
{
	public List<StoryData> Stories;

	public StoryFile(Hashtable data)
	{
		Stories = new List<StoryData>();
		foreach (object story in HashTableRetrieval.GetArray(data, "Stories"))
		{
			Stories.Add(new StoryData(story as Hashtable));
		}
	}

	/// <summary>
	/// The story with the given id, or null when the file has none.
	/// </summary>
	public StoryData GetStory(int storyId)
	{
		return Stories.Find(x => x.story_id == storyId);
	}
}
