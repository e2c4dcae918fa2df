using System.Collections;

/// <summary>
/// A story step (of an episode, or the opening of an away mission): the entity's "storyFile" names
/// the story file ("Parse" + storyFile through HashTableRetrieval) whose scenes are played.
/// </summary>
public class StoryInfo : BaseEpisodeBehaviour
{
	public string storyFile;

	public StoryInfo(Hashtable data)
	{
		storyFile = HashTableValues.GetText(data, "storyFile");
	}
}
