// Stand-in for the UI kit's UIButtonColor: tints a widget with the colour of the button's state.
using UnityEngine;

/// Keeps the colours of each state and applies them to the target widget.
public class UIButtonColor : UIWidgetContainer
{
	/// Object whose widget is tinted; the button's own object when not set.
	public GameObject tweenTarget;

	/// Colour while pressed.
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);

	protected Color mColor = Color.white;
	protected bool mStarted = false;
	UIWidget mWidget;

	/// Colour when idle; taken from the target widget when the button starts.
	public Color defaultColor
	{
		get
		{
			if (!mStarted)
			{
				Init();
			}
			return mColor;
		}
		set
		{
			if (!mStarted)
			{
				Init();
			}
			mColor = value;
		}
	}

	protected virtual void Start()
	{
		if (!mStarted)
		{
			Init();
		}
	}

	/// Finds the target widget and takes its colour as the default one.
	protected void Init()
	{
		mStarted = true;
		if (tweenTarget == null)
		{
			tweenTarget = gameObject;
		}
		UIWidget widget = targetWidget;
		if (widget != null)
		{
			mColor = widget.color;
		}
	}

	/// The widget on the target object itself, or null if it has none (none is made for it).
	protected UIWidget targetWidget
	{
		get
		{
			if (mWidget == null && tweenTarget != null)
			{
				foreach (UIWidget w in tweenTarget.GetComponentsInChildren<UIWidget>(true))
				{
					if (w.gameObject == tweenTarget)
					{
						mWidget = w;
						break;
					}
				}
			}
			return mWidget;
		}
	}

	/// Gives the target widget a colour at once (the kit tweens it; nothing is drawn here).
	protected void SetTargetColor(Color c)
	{
		UIWidget widget = targetWidget;
		if (widget != null)
		{
			widget.color = c;
		}
	}
}
