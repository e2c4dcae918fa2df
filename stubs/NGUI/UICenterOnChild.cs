// Stand-in for the UI kit's UICenterOnChild (with RecenterOnChild, which the stock kit lacks): scrolls the draggable panel above it so a child sits in the centre.
using UnityEngine;

/// Sits on the object holding the pages (below a UIDraggablePanel).
public class UICenterOnChild : MonoBehaviour
{
	/// The child now centred.
	public GameObject centeredObject;

	/// Scrolls the draggable panel so the given child is in the middle of its clip area
	/// (the kit springs there; here it is there at once).
	public void RecenterOnChild(GameObject child)
	{
		UIDraggablePanel drag = FindDraggablePanel();
		if (drag == null || child == null)
		{
			return;
		}
		Transform panelTrans = drag.transform;
		UIPanel p = drag.panel;
		Vector3 center = (p != null) ? new Vector3(p.clipRange.x, p.clipRange.y, 0f) : Vector3.zero;
		Vector3 offset = panelTrans.InverseTransformPoint(child.transform.position) - center;
		offset.z = 0f;
		drag.MoveRelative(-offset);
		centeredObject = child;
	}

	/// The nearest UIDraggablePanel on this object or above it.
	UIDraggablePanel FindDraggablePanel()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			foreach (UIDraggablePanel d in t.GetComponentsInChildren<UIDraggablePanel>(true))
			{
				if (d.gameObject == t.gameObject)
				{
					return d;
				}
			}
		}
		return null;
	}
}
