// Stand-in for the UI kit's UIWidgetContainer: the base of scripts that act on the widgets below them.
using UnityEngine;

/// Base of the kit's widget-handling scripts (buttons, grids).
public abstract class UIWidgetContainer : MonoBehaviour
{
}
