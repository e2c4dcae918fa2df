// Stand-in for the UI kit's UILabel: a widget that shows a line of text.
using UnityEngine;

/// Keeps its text and font settings; nothing is drawn.
public class UILabel : UIWidget
{
	string mText = "";
	int mFontSize = 16;
	FontStyle mFontStyle = FontStyle.Normal;
	Font mTrueTypeFont;

	/// Text shown; null reads back as empty, as in the kit.
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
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
