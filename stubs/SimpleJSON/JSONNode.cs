// Stand-in for SimpleJSON's JSONNode: one value of a parsed JSON text, read through indexers and Value.
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// A JSON value held as the framework's JsonElement. A key or index that is absent (or a JSON null)
	/// gives an empty node that compares equal to null, has Count 0 and Value "".
	/// </summary>
	public class JSONNode
	{
		protected JsonElement m_Element;

		/// An empty array, handed out by AsArray of a node that is not there.
		private static readonly JsonElement g_EmptyArray = JsonDocument.Parse("[]").RootElement.Clone();

		internal JSONNode(JsonElement element)
		{
			m_Element = element;
		}

		/// Wraps an element; arrays become JSONArray.
		internal static JSONNode Wrap(JsonElement element)
		{
			if (element.ValueKind == JsonValueKind.Array)
			{
				return new JSONArray(element);
			}
			return new JSONNode(element);
		}

		/// True when this node stands for nothing (absent key or index, or JSON null).
		private bool IsMissing
		{
			get { return m_Element.ValueKind == JsonValueKind.Undefined || m_Element.ValueKind == JsonValueKind.Null; }
		}

		/// Parses a JSON text; empty or unparsable text gives null.
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(aJSON))
				{
					return Wrap(doc.RootElement.Clone());
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// The member of an object by name.
		public JSONNode this[string aKey]
		{
			get
			{
				JsonElement child;
				if (m_Element.ValueKind == JsonValueKind.Object && m_Element.TryGetProperty(aKey, out child))
				{
					return Wrap(child);
				}
				return new JSONNode(default(JsonElement));
			}
		}

		/// The element of an array by position.
		public JSONNode this[int aIndex]
		{
			get
			{
				if (m_Element.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < m_Element.GetArrayLength())
				{
					return Wrap(m_Element[aIndex]);
				}
				return new JSONNode(default(JsonElement));
			}
		}

		/// Number of elements of an array or members of an object; 0 otherwise.
		public int Count
		{
			get
			{
				if (m_Element.ValueKind == JsonValueKind.Array)
				{
					return m_Element.GetArrayLength();
				}
				int count = 0;
				if (m_Element.ValueKind == JsonValueKind.Object)
				{
					foreach (JsonProperty property in m_Element.EnumerateObject())
					{
						count++;
					}
				}
				return count;
			}
		}

		/// The text of a string, the literal of a number, "true"/"false"; "" when absent.
		public string Value
		{
			get
			{
				switch (m_Element.ValueKind)
				{
					case JsonValueKind.String:
						return m_Element.GetString();
					case JsonValueKind.Number:
					case JsonValueKind.True:
					case JsonValueKind.False:
						return m_Element.GetRawText();
					case JsonValueKind.Undefined:
					case JsonValueKind.Null:
						return "";
					default:
						return m_Element.GetRawText();
				}
			}
		}

		/// This node as an array: null if it holds something else, an empty array if it is not there.
		public JSONArray AsArray
		{
			get
			{
				if (IsMissing)
				{
					return new JSONArray(g_EmptyArray);
				}
				return this as JSONArray;
			}
		}

		/// A node that is not there equals null.
		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null)
			{
				return (object)a == null || a.IsMissing;
			}
			return (object)a != null && (object)a == b;
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}
	}
}
