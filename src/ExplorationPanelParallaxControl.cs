/*
 * Shifts two background panels each frame by a fraction of the draggable panel's local position to
 * create parallax. Awake finds all three children by path before Update or the public methods use
 * them.
 */
using UnityEngine;

public class ExplorationPanelParallaxControl : MonoBehaviour {
	
	UIDraggablePanel m_ExplorationPanel;
	GameObject m_StarsBgPanel;
	GameObject m_SunBgPanel;
	
	Vector3 m_posLastFrame;
	
	void Awake(){
		m_ExplorationPanel = transform.FindChild("Anchor - BottomLeft/DraggablePanel").GetComponent<UIDraggablePanel>();
		
		m_StarsBgPanel = transform.FindChild("Anchor - BottomLeft/StarsDraggablePanel").gameObject;
		m_SunBgPanel = transform.FindChild("Anchor - BottomLeft/SunDraggablePanel").gameObject;
		
		m_posLastFrame = m_ExplorationPanel.transform.localPosition;
	}
	
	void Update () {
		// A larger divisor moves a layer less. A panel offset of 2500 units moves the stars by 1
		// and the sun by about 0.77, so the sun seems farther away.
		Vector3 newPosStarsBg = m_ExplorationPanel.transform.localPosition / 2500f;
		
		Vector3 newPosSunBg = m_ExplorationPanel.transform.localPosition / 3250f;
		
		m_StarsBgPanel.transform.position = newPosStarsBg;
		
		m_SunBgPanel.transform.position = newPosSunBg;
	}
	
	
	public void showSector(int pageNumber){
		
		if (m_ExplorationPanel != null) {
			var UICenter = m_ExplorationPanel.transform.GetChild(0).GetComponent<UICenterOnChild>();
			// pageNumber is a zero-based child index under the centering object.
			UICenter.RecenterOnChild(UICenter.transform.GetChild(pageNumber).gameObject);
		}
	}
	
	
	public void DisableBg(){
		m_StarsBgPanel.gameObject.SetActive(false);
		m_SunBgPanel.gameObject.SetActive(false);
	}
	
	public void EnableBg(){
		m_StarsBgPanel.gameObject.SetActive(true);
		m_SunBgPanel.gameObject.SetActive(true);
	}
}
