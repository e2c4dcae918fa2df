using UnityEngine;

/// <summary>
/// The gallery's own copy of the kit's UICenterOnChild, for the strip of full-size screenshots.
/// UIController keeps a field of this type (m_ptrCenterOnChild) but never sets or calls it, so
/// nothing of the copy is used and none of its members is written here.
/// </summary>
public class UICenterOnChild_Gallery : MonoBehaviour
{
}
