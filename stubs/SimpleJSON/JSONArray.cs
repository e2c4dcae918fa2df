// Stand-in for SimpleJSON's JSONArray: a JSON array node, counted, indexed and walked with foreach.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// A JSON array. Count and the int indexer come from JSONNode; foreach yields each element as a node.
	/// </summary>
	public class JSONArray : JSONNode
	{
		internal JSONArray(JsonElement element) : base(element)
		{
		}

		public IEnumerator<JSONNode> GetEnumerator()
		{
			foreach (JsonElement item in m_Element.EnumerateArray())
			{
				yield return Wrap(item);
			}
		}
	}
}
