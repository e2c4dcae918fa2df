using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A spot in a room where an avatar walks to, waits and plays an animation. A hotspot is written
/// as one text "code,x,y,animation,time,flipped":
///   code      a name unique among the room's hotspots (avatars pick a different one each time);
///   x, y      the offset in the room, in room pixels from its lower left corner;
///   animation the oc60 animation played there ("o638" or "oc60-o638"), blank for none;
///   time      seconds the avatar stays (0 if left out);
///   flipped   "1" or "true" when the avatar faces left (false if left out).
/// The fields after y may be left out. A room lists its hotspots joined by '|', as the master
/// value TransporterPadPositions does.
/// </summary>
public class HotSpots
{
	public string code;
	public Vector2 position;
	/// <summary>The animation played at the spot, or null for none.</summary>
	public STAnimation animations;
	/// <summary>How long an avatar stays, in seconds.</summary>
	public float time;
	/// <summary>True when an avatar at this spot faces left.</summary>
	public bool isFlipped;

	/// <summary>
	/// Reads one hotspot text (see the class comment).
	/// </summary>
	public HotSpots(string hotSpotText)
	{
		string[] fields = hotSpotText.Split(',');
		code = fields[0].Trim();
		position = new Vector2(Field(fields, 1).Length > 0 ? float.Parse(Field(fields, 1), System.Globalization.CultureInfo.InvariantCulture) : 0f,
			Field(fields, 2).Length > 0 ? float.Parse(Field(fields, 2), System.Globalization.CultureInfo.InvariantCulture) : 0f);

		string animationCode = Field(fields, 3);
		if (animationCode.Length > 0)
		{
			animations = new STAnimation(HashTableRetrieval.GetHashTableFromStringCode(animationCode.StartsWith("oc") ? animationCode : "oc60-" + animationCode));
		}
		time = Field(fields, 4).Length > 0 ? float.Parse(Field(fields, 4), System.Globalization.CultureInfo.InvariantCulture) : 0f;
		string flipped = Field(fields, 5).ToLowerInvariant();
		isFlipped = flipped == "1" || flipped == "true" || flipped == "yes";
	}

	/// <summary>
	/// Reads a list of hotspots: a text of hotspots joined by '|', or an array of hotspot texts.
	/// Gives null when there are none, which is how tiles mark a room without hotspots.
	/// </summary>
	public static List<HotSpots> ReadList(object hotSpotsData)
	{
		if (hotSpotsData == null)
		{
			return null;
		}
		List<string> texts = new List<string>();
		ArrayList array = hotSpotsData as ArrayList;
		if (array != null)
		{
			foreach (object item in array)
			{
				texts.Add(item == null ? string.Empty : item.ToString());
			}
		}
		else
		{
			texts.AddRange(hotSpotsData.ToString().Split('|'));
		}

		List<HotSpots> hotSpots = new List<HotSpots>();
		foreach (string text in texts)
		{
			if (text.Trim().Length > 0)
			{
				hotSpots.Add(new HotSpots(text));
			}
		}
		return hotSpots.Count > 0 ? hotSpots : null;
	}

	private static string Field(string[] fields, int index)
	{
		return index < fields.Length ? fields[index].Trim() : string.Empty;
	}
}
