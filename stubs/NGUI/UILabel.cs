// Stand-in for the UI kit's UILabel: a widget that shows a line of text (on the console).
using UnityEngine;

/// Keeps its text and font settings; nothing is drawn.
public class UILabel : UIWidget
{
	string mText = "";
	int mFontSize = 16;
	FontStyle mFontStyle = FontStyle.Normal;
	Font mTrueTypeFont;

	/// Text shown; null reads back as empty, as in the kit. A new text is written to the console,
	/// which stands for the screen.
	public string text
	{
		get { return mText; }
		set
		{
			string shown = value ?? "";
			if (shown != mText && shown.Length > 0)
			{
				System.Console.WriteLine("[" + name + "] " + shown);
			}
			mText = shown;
		}
	}

	/// Font size in pixels.
	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	/// Style of a dynamic font.
	public FontStyle fontStyle
	{
		get { return mFontStyle; }
		set { mFontStyle = value; }
	}

	/// Dynamic font used for the text.
	public Font trueTypeFont
	{
		get { return mTrueTypeFont; }
		set { mTrueTypeFont = value; }
	}
}
