// Stand-in for the UI kit's UIDragPanelContents: marks an object whose drags scroll the draggable panel above it.
using UnityEngine;

/// The code only adds it and tests for it; the stand-in delivers no drags, so it holds nothing.
public class UIDragPanelContents : MonoBehaviour
{
}
