// Stand-in for the UI kit's UIWidget: a rectangle on screen with a colour, a depth, a size and a pivot.
using UnityEngine;

/// A widget keeps what is set on it; nothing is drawn.
public class UIWidget : UIRect
{
	/// Which point of the rectangle sits on the widget's position.
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;
	int mDepth = 0;
	int mWidth = 100;
	int mHeight = 100;

	/// Tint of the widget.
	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// Point of the rectangle placed on the transform's position.
	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	/// Draw order within the panel: higher is drawn on top.
	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// Width in pixels (at least 2, as in the kit).
	public int width
	{
		get { return mWidth; }
		set { mWidth = System.Math.Max(2, value); }
	}

	/// Height in pixels (at least 2, as in the kit).
	public int height
	{
		get { return mHeight; }
		set { mHeight = System.Math.Max(2, value); }
	}

	/// Size of the rectangle in local space: (width, height).
	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	/// Snaps the position to whole pixels and the scale to +-1, as the kit does.
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3((float)System.Math.Round(pos.x), (float)System.Math.Round(pos.y), (float)System.Math.Round(pos.z));
		Vector3 ls = transform.localScale;
		transform.localScale = new Vector3(ls.x < 0f ? -1f : 1f, ls.y < 0f ? -1f : 1f, 1f);
	}
}
