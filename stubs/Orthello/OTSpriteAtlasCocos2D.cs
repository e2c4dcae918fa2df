// Stand-in for the Orthello 2D sprite kit's OTSpriteAtlasCocos2D: an atlas whose frames are read from a
// cocos2d sprite-sheet plist (a text asset).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>An atlas read from a cocos2d plist: its frames are the keys of the plist's "frames" dict,
/// in file order, each sized from its entry. Without a data file it stands for a scene atlas.</summary>
public class OTSpriteAtlasCocos2D : OTContainer
{
	/// <summary>The cocos2d plist the frames are read from.</summary>
	public TextAsset atlasDataFile;
	/// <summary>Set to read the data file again on the next use.</summary>
	public bool reloadData;

	private TextAsset m_LoadedDataFile;
	private bool m_bDataValid = true;

	/// <summary>Gives the atlas its texture.</summary>
	public void SetTexture(Texture atlasTexture)
	{
		m_Texture = atlasTexture;
	}

	/// <summary>Drops the frames and reads them again from the data file now.</summary>
	public void ResetContainer(bool force)
	{
		reloadData = true;
		LoadFrames();
	}

	/// <summary>Drops the frames and reads them again from the data file now.</summary>
	public void Reset(bool force)
	{
		ResetContainer(force);
	}

	protected override bool HasFrameData()
	{
		return atlasDataFile != null;
	}

	protected override bool LoadFrames()
	{
		if (atlasDataFile == null)
		{
			return true;
		}
		if (!reloadData && atlasDataFile == m_LoadedDataFile)
		{
			return m_bDataValid;
		}
		reloadData = false;
		m_LoadedDataFile = atlasDataFile;
		m_Frames.Clear();
		try
		{
			ReadPlist(atlasDataFile.text);
			m_bDataValid = true;
		}
		catch (XmlException e)
		{
			Debug.LogError("OTSpriteAtlasCocos2D " + name + ": bad atlas data: " + e.Message);
			m_Frames.Clear();
			m_bDataValid = false;
		}
		return m_bDataValid;
	}

	/// <summary>Reads the frames dict of a cocos2d plist into m_Frames.</summary>
	private void ReadPlist(string text)
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.DtdProcessing = DtdProcessing.Ignore;
		settings.XmlResolver = null;
		XmlDocument document = new XmlDocument();
		using (XmlReader reader = XmlReader.Create(new StringReader(text), settings))
		{
			document.Load(reader);
		}
		XmlElement root = document.DocumentElement;
		XmlElement rootDict = root == null ? null : (root.Name == "dict" ? root : FirstChildElement(root, "dict"));
		if (rootDict == null)
		{
			throw new XmlException("no root dict");
		}
		XmlElement framesDict = DictValue(rootDict, "frames") as XmlElement;
		if (framesDict == null || framesDict.Name != "dict")
		{
			throw new XmlException("no frames dict");
		}
		foreach (KeyValuePair<string, XmlElement> entry in DictEntries(framesDict))
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			if (entry.Value.Name == "dict")
			{
				foreach (KeyValuePair<string, XmlElement> field in DictEntries(entry.Value))
				{
					values[field.Key] = field.Value.InnerText;
				}
			}
			Frame frame = new Frame();
			frame.name = StripImageExtension(entry.Key);
			frame.size = FrameSize(values);
			frame.index = m_Frames.Count;
			frame.container = this;
			m_Frames.Add(frame);
		}
	}

	/// <summary>The untrimmed size of a frame from its plist entry (any cocos2d format 0-3).</summary>
	private static Vector2 FrameSize(Dictionary<string, string> values)
	{
		string text;
		if (values.TryGetValue("sourceSize", out text) || values.TryGetValue("spriteSourceSize", out text))
		{
			float[] numbers = Numbers(text);
			if (numbers.Length >= 2)
			{
				return new Vector2(numbers[numbers.Length - 2], numbers[numbers.Length - 1]);
			}
		}
		string width;
		string height;
		if (values.TryGetValue("originalWidth", out width) && values.TryGetValue("originalHeight", out height))
		{
			Vector2 size = new Vector2(Number(width), Number(height));
			if (size.x != 0 || size.y != 0)
			{
				return size;
			}
		}
		if (values.TryGetValue("frame", out text) || values.TryGetValue("textureRect", out text))
		{
			float[] numbers = Numbers(text);
			if (numbers.Length >= 2)
			{
				return new Vector2(numbers[numbers.Length - 2], numbers[numbers.Length - 1]);
			}
		}
		if (values.TryGetValue("width", out width) && values.TryGetValue("height", out height))
		{
			return new Vector2(Number(width), Number(height));
		}
		return Vector2.zero;
	}

	/// <summary>The numbers of a cocos2d size or rect string ("{w,h}" or "{{x,y},{w,h}}").</summary>
	private static float[] Numbers(string text)
	{
		string[] parts = text.Replace("{", "").Replace("}", "").Split(',');
		List<float> numbers = new List<float>();
		foreach (string part in parts)
		{
			if (part.Trim().Length > 0)
			{
				numbers.Add(Number(part));
			}
		}
		return numbers.ToArray();
	}

	private static float Number(string text)
	{
		float value;
		float.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		return value;
	}

	/// <summary>The key/value pairs of a plist dict, in file order.</summary>
	private static List<KeyValuePair<string, XmlElement>> DictEntries(XmlElement dict)
	{
		List<KeyValuePair<string, XmlElement>> entries = new List<KeyValuePair<string, XmlElement>>();
		string key = null;
		foreach (XmlNode node in dict.ChildNodes)
		{
			XmlElement element = node as XmlElement;
			if (element == null)
			{
				continue;
			}
			if (element.Name == "key")
			{
				key = element.InnerText;
			}
			else if (key != null)
			{
				entries.Add(new KeyValuePair<string, XmlElement>(key, element));
				key = null;
			}
		}
		return entries;
	}

	/// <summary>The value of a key of a plist dict, or null.</summary>
	private static XmlElement DictValue(XmlElement dict, string key)
	{
		foreach (KeyValuePair<string, XmlElement> entry in DictEntries(dict))
		{
			if (entry.Key == key)
			{
				return entry.Value;
			}
		}
		return null;
	}

	private static XmlElement FirstChildElement(XmlElement parent, string elementName)
	{
		foreach (XmlNode node in parent.ChildNodes)
		{
			if (node is XmlElement && node.Name == elementName)
			{
				return (XmlElement)node;
			}
		}
		return null;
	}
}
