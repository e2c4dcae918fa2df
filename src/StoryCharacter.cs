using System.Collections;

/// <summary>
/// One character of a story (StoryData.Characters). Keys: "id" (the character id the scenes use)
/// and "CharName" (its part: a name containing "Officer" plays an officer of the challenge, one
/// containing "Other" an enemy or a guest).
/// </summary>
public class StoryCharacter
{
	public string id;
	public string CharName;

	public StoryCharacter(Hashtable data)
	{
		id = HashTableValues.GetText(data, "id");
		CharName = HashTableValues.GetText(data, "CharName");
	}
}
