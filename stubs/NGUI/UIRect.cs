// Stand-in for the UI kit's UIRect: the common base of widgets and panels.
using UnityEngine;

/// Base of everything the kit places on screen (widgets and panels).
public abstract class UIRect : MonoBehaviour
{
}
