// Stand-in for the UI kit's UIPanel: the group of widgets drawn together, with its depth and clip area.
using UnityEngine;

/// Keeps its depth and clip rectangle; nothing is drawn.
public class UIPanel : UIRect
{
	int mDepth = 0;
	Vector4 mClipRange = new Vector4(0f, 0f, 0f, 0f);

	/// Draw order among panels: higher is drawn on top.
	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// Clip rectangle in the panel's local space: centre (x, y), size (z, w).
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}
}
