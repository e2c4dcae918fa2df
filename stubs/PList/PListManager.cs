// Stand-in for the PListManager plist/JSON reader and writer: turns property lists and JSON objects into Hashtables and back.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Xml.Linq;

/// <summary>
/// Reads XML property lists and JSON objects into plain collections: dict/object -> Hashtable,
/// array -> ArrayList, string -> string, integer -> int (long when it does not fit),
/// real -> double, true/false -> bool. The writers take the same shapes back out.
/// </summary>
public static class PListManager
{
	/// Parses the text of an XML plist whose root is a dict into aTable.
	public static void ParsePListText(string aText, ref Hashtable aTable)
	{
		XDocument doc = XDocument.Parse(aText, LoadOptions.PreserveWhitespace);
		XElement root = doc.Root.Name.LocalName == "plist" ? doc.Root.Element("dict") : doc.Root;
		aTable = (Hashtable)ReadPListValue(root);
	}

	/// Reads the plist file at aPath into aTable.
	public static void ParsePListFile(string aPath, ref Hashtable aTable)
	{
		ParsePListText(File.ReadAllText(aPath), ref aTable);
	}

	/// Writes aTable to aPath as an XML plist.
	public static void SavePlistToFile(string aPath, Hashtable aTable)
	{
		XDocument doc = new XDocument(
			new XDeclaration("1.0", "UTF-8", null),
			new XDocumentType("plist", "-//Apple//DTD PLIST 1.0//EN", "http://www.apple.com/DTDs/PropertyList-1.0.dtd", null),
			new XElement("plist", new XAttribute("version", "1.0"), WritePListValue(aTable)));
		using (StreamWriter writer = new StreamWriter(aPath, false))
		{
			doc.Save(writer);
		}
	}

	/// Parses a JSON object into aTable; an empty text leaves aTable as it is.
	public static void ParseJSONText(string aText, ref Hashtable aTable)
	{
		if (string.IsNullOrWhiteSpace(aText))
		{
			return;
		}
		using (JsonDocument doc = JsonDocument.Parse(aText))
		{
			aTable = (Hashtable)ReadJSONValue(doc.RootElement);
		}
	}

	/// Writes aTable as a JSON object (the text ParseJSONText reads back).
	public static string SaveHashToString(Hashtable aTable)
	{
		return JsonSerializer.Serialize(aTable);
	}

	/// One plist value element as a collection or scalar.
	private static object ReadPListValue(XElement aElement)
	{
		switch (aElement.Name.LocalName)
		{
			case "dict":
				Hashtable table = new PListDict();
				string key = null;
				foreach (XElement child in aElement.Elements())
				{
					if (child.Name.LocalName == "key")
					{
						key = child.Value;
					}
					else
					{
						table[key] = ReadPListValue(child);
					}
				}
				return table;
			case "array":
				ArrayList list = new ArrayList();
				foreach (XElement child in aElement.Elements())
				{
					list.Add(ReadPListValue(child));
				}
				return list;
			case "integer":
				long number = long.Parse(aElement.Value.Trim(), CultureInfo.InvariantCulture);
				if (number >= int.MinValue && number <= int.MaxValue)
				{
					return (int)number;
				}
				return number;
			case "real":
				return double.Parse(aElement.Value.Trim(), CultureInfo.InvariantCulture);
			case "true":
				return true;
			case "false":
				return false;
			default:
				return aElement.Value;
		}
	}

	/// One value as a plist element (the inverse of ReadPListValue).
	private static XElement WritePListValue(object aValue)
	{
		IDictionary table = aValue as IDictionary;
		if (table != null)
		{
			XElement dict = new XElement("dict");
			foreach (DictionaryEntry entry in table)
			{
				dict.Add(new XElement("key", entry.Key.ToString()), WritePListValue(entry.Value));
			}
			return dict;
		}
		IList list = aValue as IList;
		if (list != null)
		{
			XElement array = new XElement("array");
			foreach (object item in list)
			{
				array.Add(WritePListValue(item));
			}
			return array;
		}
		if (aValue is bool)
		{
			return new XElement((bool)aValue ? "true" : "false");
		}
		if (aValue is int || aValue is long || aValue is short || aValue is byte)
		{
			return new XElement("integer", Convert.ToString(aValue, CultureInfo.InvariantCulture));
		}
		if (aValue is double || aValue is float)
		{
			return new XElement("real", Convert.ToDouble(aValue).ToString("R", CultureInfo.InvariantCulture));
		}
		return new XElement("string", aValue == null ? "" : aValue.ToString());
	}

	/// One JSON value as a collection or scalar, in the same shapes as the plist reader.
	private static object ReadJSONValue(JsonElement aElement)
	{
		switch (aElement.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new PListDict();
				foreach (JsonProperty property in aElement.EnumerateObject())
				{
					table[property.Name] = ReadJSONValue(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in aElement.EnumerateArray())
				{
					list.Add(ReadJSONValue(item));
				}
				return list;
			case JsonValueKind.String:
				return aElement.GetString();
			case JsonValueKind.Number:
				int small;
				long big;
				if (aElement.TryGetInt32(out small))
				{
					return small;
				}
				if (aElement.TryGetInt64(out big))
				{
					return big;
				}
				return aElement.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
