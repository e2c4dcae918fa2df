/*
 * Creates one SickAvatar prefab for each officer returned by Avatar.GetAllSickOfficers, parents it
 * under the given panel and lays the entries out in a row 140 units apart, starting at
 * Const.SICKOFFICER_OFFSET. The event methods do nothing, and Destroy only calls UnRegisterEvents.
 */
using System.Collections.Generic;

using UnityEngine;



public class SickOfficerItem :IEventListener
{

	
	List<Avatar> lst_SickOfficers;
	UILabel m_timerHeal;
	UILabel m_AvatarName;
	
	
	public SickOfficerItem(Transform avatrPanel)
	{
		
		lst_SickOfficers = Avatar.GetAllSickOfficers ();
		
		for (int i = 0; i < lst_SickOfficers.Count; i++) {
			
			GameObject go = Utility.instantiateGameObjectFormBundle (null,"UI/Prefabs/SickAvatar");
			go.transform.parent = avatrPanel;
			go.transform.localScale = new Vector3 (1, 1, 1);
			m_AvatarName= go.transform.FindChild("Text_Captain").GetComponent<UILabel>();
			// Substring(0,4) requires each avatar object name to have at least four characters;
			// m_AvatarName ends up holding only the last created label.
			m_AvatarName.text = lst_SickOfficers[i].GetAvatarGameObject().name.Substring(0,4);
			if(i==0)
			{
				go.transform.localPosition = Const.SICKOFFICER_OFFSET;
			}
			else
			{
				// For example, i = 2 places the entry at the offset plus (280,0,0).
				int sum = i * 140;
				go.transform.localPosition=(Const.SICKOFFICER_OFFSET) + (new Vector3(sum,0,0));
			}		
	}
		
		
	}
	public void RegisterEvents ()
	{
	}
	public void UnRegisterEvents ()
	{
	}
	public void Event_Handler_Callback (EventId type, object data)
	{
	}
	
	public void Destroy ()
	{
		UnRegisterEvents ();
	}
	
}
