using System.Collections;

/// <summary>
/// A quick task an avatar can do in a room. Built from an entity with the keys code (also the
/// bubble image name) and speech: the lines the avatar may say, as an array or one string
/// separated by '|'.
/// </summary>
public class QuickTasksInfo
{
	public string code;
	public string[] speech;

	public QuickTasksInfo(Hashtable quickTaskData)
	{
		code = HashTableRetrieval.GetString(quickTaskData, "code");
		speech = HashTableRetrieval.GetStringList(quickTaskData, "speech", '|').ToArray();
	}
}
