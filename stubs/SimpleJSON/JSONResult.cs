// Stand-in for the JSONResult entry point the game calls in the SimpleJSON namespace: parses a JSON text.
namespace SimpleJSON
{
	/// <summary>
	/// JSONResult.Parse is the name most callers use; it is JSONNode.Parse.
	/// </summary>
	public static class JSONResult
	{
		/// Parses a JSON text; empty or unparsable text gives null.
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
