/*
 * Hides the command, research, dilithium and power panels and shows the main menu, changing each
 * panel's state only when needed.
 */
using UnityEngine;

public partial class UIController : IEventListener 
{
	void DisableCDRP()
	{
		SetPanel(m_ptrCommandPanel, false);
		SetPanel(m_ptrResearchPanel, false);
		SetPanel(m_ptrDilithiumPanel, false);
		SetPanel(m_ptrPowerPanel, false);
		
		SetPanel( m_ptrMainMenu,true );
	}
	
	public void SetPanel(GameObject ptrGameObject, bool value)
	{
		// Null panels are skipped, and SetActive runs only on an actual state change.
		if( ptrGameObject != null && ptrGameObject.activeSelf != value )
		{
			ptrGameObject.SetActive(value);
		}
	}
}
