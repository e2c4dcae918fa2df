/*
 * Recolours four top-bar HUD buttons and one sprite under the main menu, based on the enable flag
 * and two global flags. When neither global flag is set, enable chooses between fixed default
 * colours and gray disabled colours. When either flag is set, the buttons are drawn disabled but
 * keep the enabled-branch colours. Each step finds its child by path again.
 */
using UnityEngine;

public partial class UIController: IEventListener
{
	
	/// <summary>
	/// When either global flag is set, enable is ignored. Every path must resolve to an object with
	/// the named component, or the member access throws.
	/// </summary>
	public void UpdateHudButtonsColors(bool enable){
		
		if (!MainDriver.g_bIsShipTutorialRunning && !MainMenuAction.m_bIsLCARInProgress){
			if (enable){
				// The colours are assigned before the UpdateColor calls below, so each refresh
				// uses the new values.
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_05a").GetComponent<UIButton>().defaultColor = new Color32(255, 255, 255, 255);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06").GetComponent<UIButton>().defaultColor = new Color32(195, 178, 211, 255);
				// HudTopShape_06a is a UISprite, not a button, so its colour is set directly and
				// it gets no UpdateColor call.
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06a").GetComponent<UISprite>().color = new Color32(195, 178, 211, 255);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").GetComponent<UIButton>().defaultColor = new Color32(208, 123, 26, 255);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_08").GetComponent<UIButton>().defaultColor = new Color32(244, 195, 72, 255);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_05a").GetComponent<UIButton>().UpdateColor(true, true);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06").GetComponent<UIButton>().UpdateColor(true, true);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").GetComponent<UIButton>().UpdateColor(true, true);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_08").GetComponent<UIButton>().UpdateColor(true, true);
			}else{
				// Only disabledColor changes here, so defaultColor keeps the values from the
				// enable branch and re-enabling shows them again.
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_05a").GetComponent<UIButton>().disabledColor = Color.gray;
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06").GetComponent<UIButton>().disabledColor = Color.gray;
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06a").GetComponent<UISprite>().color = Color.gray;
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").GetComponent<UIButton>().disabledColor = Color.gray;
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_08").GetComponent<UIButton>().disabledColor = Color.gray;
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_05a").GetComponent<UIButton>().UpdateColor(false, true);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06").GetComponent<UIButton>().UpdateColor(false, true);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").GetComponent<UIButton>().UpdateColor(false, true);
				m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_08").GetComponent<UIButton>().UpdateColor(false, true);
			}
		}else{
			// These are the same values the enable branch writes to defaultColor, so the buttons
			// look enabled while staying disabled. HudTopShape_06a is left with whatever colour it
			// last had.
			m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_05a").GetComponent<UIButton>().disabledColor = new Color32(255, 255, 255, 255);
			m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06").GetComponent<UIButton>().disabledColor = new Color32(195, 178, 211, 255);
			m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").GetComponent<UIButton>().disabledColor = new Color32(208, 123, 26, 255);
			m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_08").GetComponent<UIButton>().disabledColor = new Color32(244, 195, 72, 255);
			// UpdateColor receives false in this branch whatever enable says.
			m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_05a").GetComponent<UIButton>().UpdateColor(false, true);
			m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_06").GetComponent<UIButton>().UpdateColor(false, true);
			m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_07").GetComponent<UIButton>().UpdateColor(false, true);
			m_ptrMainMenu.transform.FindChild("Anchor - Top/Panel/HudTopShape_08").GetComponent<UIButton>().UpdateColor(false, true);
		}
		
	}
	
}
