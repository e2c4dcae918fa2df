// Stand-in for the UI kit's UIAtlas: the component on an atlas prefab that sprites draw from.
using UnityEngine;

/// An atlas; sprites refer to it, and no art is loaded.
public class UIAtlas : MonoBehaviour
{
}
