// Stand-in for Stan's Assets' ImmersiveModeEnabler: the component that hides Android's system bars; there are none here.
using UnityEngine;

/// <summary>
/// Put on an object to run the app full screen with Android's system bars hidden. There are no
/// system bars here, so it has nothing to do.
/// </summary>
public class ImmersiveModeEnabler : MonoBehaviour
{
}
