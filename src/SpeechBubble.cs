using UnityEngine;

/// <summary>
/// A speech bubble over a story character: a bubble sprite with the character's words written
/// on it, a line at a time. The story destroys the bubble's object when the scene moves on.
/// </summary>
public class SpeechBubble : MonoBehaviour
{
	/** Characters per line before the text wraps */
	private const int MAX_LINE_LENGTH = 28;

	/// <summary>
	/// Shows the message on a bubble under the given object (the "BubbleText" object the story
	/// made): the bubble's sprite, and a text drawn in front of it with the words wrapped.
	/// </summary>
	public void addNewMessage(string message, Transform parent)
	{
		GameObject bubble = new GameObject("Bubble");
		bubble.transform.parent = parent;
		bubble.transform.localPosition = Vector3.zero;
		bubble.transform.localScale = Vector3.one;
		SpriteRenderer bubbleSprite = bubble.AddComponent<SpriteRenderer>();
		bubbleSprite.sprite = Resources.Load<Sprite>("GamePlay/SpeechBubble");
		bubbleSprite.sortingOrder = 2;

		GameObject text = new GameObject("Text");
		text.transform.parent = parent;
		text.transform.localPosition = new Vector3(0, 0, -1);
		text.transform.localScale = Vector3.one;
		// A text mesh draws through a mesh renderer, which sorts it above the bubble.
		text.AddComponent<MeshRenderer>().sortingOrder = 3;
		TextMesh words = text.AddComponent<TextMesh>();
		words.color = Color.black;
		words.text = WrapText(message);
	}

	/// <summary>
	/// Breaks the text into lines of at most MAX_LINE_LENGTH characters at spaces; a longer word
	/// keeps a line of its own.
	/// </summary>
	private static string WrapText(string message)
	{
		string[] words = message.Split(' ');
		string wrapped = string.Empty;
		string line = string.Empty;
		for (int i = 0; i < words.Length; i++)
		{
			if (line.Length > 0 && line.Length + 1 + words[i].Length > MAX_LINE_LENGTH)
			{
				wrapped += line + "\n";
				line = string.Empty;
			}
			line = line.Length > 0 ? line + " " + words[i] : words[i];
		}
		return wrapped + line;
	}
}
