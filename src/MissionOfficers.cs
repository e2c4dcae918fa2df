/*
 * Builds one officer row in a mission's officer-selection panel and rates that officer for the
 * mission. The constructor instantiates the row prefab under the officers scroll view and fills in
 * rank, name and a status label, which also sets m_CanSelect. It swaps the placeholder sprite for
 * a standing clone of the officer's avatar. It then works out a success modifier from the
 * mission's chosen skill, skill level and matching traits, and a danger value from failure traits.
 * Both values are shown on labels and kept in public fields.
 */
using UnityEngine;
using System;
using System.Linq;

public class MissionOfficers : IEventListener {
	private GameObject m_ptrdraggable;	
	public GameObject infoItem;
	private GameObject panelDisplay;
	
	public bool m_CanSelect = true;
	
	MissionInfo m_missionInfo;
	
	public int _successChance = 0;
	public int _dangerChance = 0;
	Avatar m_ptrAvatar;
	
	public bool m_bSelected;
	
	public BoxCollider m_InfoButtonCollider;
	
	public MissionOfficers(MissionInfo _missionInfo, GameObject objparent, Vector3 pos, Avatar AvatarInfo, bool isBusyInAnotherMission = false, bool isSick = false)
    {		
		m_missionInfo = _missionInfo;
		
		m_ptrAvatar = AvatarInfo;
		
		panelDisplay = objparent;
		
		// The scroll view path must exist under objparent, or .gameObject is called on a missing
		// child and throws.
		m_ptrdraggable = objparent.transform.FindChild("BottomAnchor/ScrollPanel/ScrollViewForOfficers").gameObject;
		
		infoItem = Utility.instantiateGameObjectFormBundle(null,"UI/Prefabs/MissionOfficerItem");
		
		infoItem.transform.parent = m_ptrdraggable.transform;
		infoItem.transform.localPosition = pos;
		// Assigning a parent changes localScale to keep world scale, so it is reset to 1 to match
		// the scroll view.
		infoItem.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		
		infoItem.transform.FindChild("Text_Designation").GetComponent<UILabel>().text = AvatarInfo.GetOfficerRankString();
		
		// Busy is checked before sick, so an officer who is both shows "ON MISSION". Either state
		// makes the row unselectable and greys the disabled sprite.
		if (isBusyInAnotherMission)
		{
			m_CanSelect = false;
			infoItem.transform.FindChild("Text_Selection").GetComponent<UILabel>().text = "ON MISSION";
			infoItem.transform.FindChild("Text_Selection").GetComponent<UILabel>().color = new Color32(168,60,17,255);
			infoItem.transform.FindChild("Selection_Disable").GetComponent<UISprite>().color = Color.gray;
		}
		else if (isSick)
		{
			m_CanSelect = false;
			infoItem.transform.FindChild("Text_Selection").GetComponent<UILabel>().text = "INJURED";
			infoItem.transform.FindChild("Text_Selection").GetComponent<UILabel>().color = new Color32(80,100,27,255);
			infoItem.transform.FindChild("Selection_Disable").GetComponent<UISprite>().color = Color.gray;
		}
		else
		{
			m_CanSelect = true;
			infoItem.transform.FindChild("Text_Selection").GetComponent<UILabel>().text = "UNASSIGNED";
		}
		
		// The shown name comes from the avatar GameObject's name passed through trimOfficerName,
		// not from the officer info.
		string officerName = Avatar.trimOfficerName(AvatarInfo.GetAvatarGameObject().name);
        
		infoItem.transform.FindChild("Selection_Enable").GetComponent<UISprite>().enabled = false;	

		infoItem.transform.FindChild("Text_Name").GetComponent<UILabel>().text = officerName.ToUpper();
		
		m_InfoButtonCollider = infoItem.transform.FindChild("Btn_Info").GetComponent<BoxCollider>();
		
		Avatar trapper = m_ptrAvatar;
		
		// The original avatar is put on the OTClip layer while it is cloned, so the clone is made
		// from that layer. The original layer is restored at the end of the block.
		LayerMask _orig_layer = trapper.GetAvatarGameObject().layer;
		trapper.ChangeAvatarLayer(trapper.GetAvatarGameObject().transform, LayerMask.NameToLayer("OTClip"));
		
		if (trapper != null)
		{
			GameObject avatar = (GameObject)GameObject.Instantiate(trapper.GetAvatarGameObject());
			avatar.name = "AvatarImage";
			avatar.SetActive(true);
			
			// Remove the Collider from the avatar clone
			UnityEngine.Object.Destroy(avatar.collider);
			
			// remove quicktask loader animations
			Transform quickTaskLoader_sprite_quest = avatar.transform.FindChild("QuickTaskLoader");
			Transform notifyicon = avatar.transform.FindChild("NotificationIcon");
			// Either child may be absent on the clone, so each is destroyed only if found.
			if (quickTaskLoader_sprite_quest != null )
			{
				GameObject.Destroy(quickTaskLoader_sprite_quest.gameObject);
			}
			
			if (notifyicon != null)
				GameObject.Destroy(notifyicon.gameObject);
			
			// Get the animating body and head pieces of the avatar clone
			OTAnimatingSprite[] male_bodies = avatar.transform.GetChild(0).GetComponentsInChildren<OTAnimatingSprite>();
			// Child 0 is taken as the body pieces and child 1 as the head pieces. Both children
			// must exist or GetChild throws.
			OTAnimatingSprite[] male_heads = avatar.transform.GetChild(1).GetComponentsInChildren<OTAnimatingSprite>();
			
			// Set each component to stand
			for (int i = 0 ; i < male_bodies.Length ; ++i)
			{
				male_bodies[i].Play("stand");
			}
			
			for (int i = 0 ; i < male_heads.Length; ++i)
			{
				male_heads[i].Play("stand");
			}
			
			avatar.transform.parent = infoItem.transform;
			// The clone takes the placeholder's position and the placeholder sprite is hidden, so
			// only the avatar shows.
			avatar.transform.localPosition = infoItem.transform.FindChild("Sprite_Officer").transform.localPosition;
			infoItem.transform.FindChild("Sprite_Officer").GetComponent<UISprite>().enabled = false;
			avatar.transform.localScale = new Vector3(3.0f, 2.6f, 3.0f);
		}
		
		trapper.ChangeAvatarLayer(trapper.GetAvatarGameObject().transform, _orig_layer);

		int skillValue = 0;
		
		// A skill type outside these four leaves skillValue at 0.
		switch (m_missionInfo.skillType){
			case "Science":
            	skillValue = AvatarInfo.GetOfficerInfo().Science;
                break;
			case "Engineering":
	            skillValue = AvatarInfo.GetOfficerInfo().Engineering;
                break;
            case "Combat":
				skillValue = AvatarInfo.GetOfficerInfo().Combat;
                break;
            case "Diplomacy":
				skillValue = AvatarInfo.GetOfficerInfo().Diplomacy;
                break;
		}
		
		bool hasTraitMod = false;

		// Each officer trait adds at most 5 to danger and 5 to success, because the break stops
		// repeat entries counting twice. A trait in both lists adds to both.
		for (int k=0; k<AvatarInfo.GetOfficerInfo().officerTraits.Count; k++)
		{
			OfficerTraits trait = AvatarInfo.GetOfficerInfo().officerTraits[k];
			
			for (int l = 0; l < m_missionInfo.failureChanceModifierTrait.Count; l++)
			{
				if (trait == m_missionInfo.failureChanceModifierTrait[l]){
					_dangerChance += 5;
					break;
				}
			}
			
			for (int l = 0; l < m_missionInfo.successChanceModifierTrait.Count; l++)
			{
				if (trait == m_missionInfo.successChanceModifierTrait[l]){
					_successChance += 5;
					hasTraitMod = true;
					break;
				}
			}
		}
		
		if (skillValue >= m_missionInfo.successSkillThreshold)
		{
			// if the skill value reaches the required skill level, the officer gets a better chance of succeeding
			_successChance += 5;
		}
		else if (skillValue < m_missionInfo.successSkillThreshold && !hasTraitMod)
		{
			// else if skill value is lower and no trait mitigates it, 
			// the officer gets a lesser chance of succeeding
			_successChance -= 10;
		}
		
		// Integer division gives 5 points per full 100 skill. For example, skill 250 against
		// threshold 200 with one success trait gives 5 + 5 + 10 = +20. Skill 150 against threshold
		// 200 with no trait gives -10 + 5 = -5.
		int skillLvl = skillValue / 100;
		_successChance += 5 * skillLvl;

        // Positive values get a leading "+". Zero shows as "0", and negative values already carry
        // "-".
        if (_successChance <= 0)
            infoItem.transform.FindChild("Text_SuccessRate").GetComponent<UILabel>().text = _successChance.ToString();
        else
            infoItem.transform.FindChild("Text_SuccessRate").GetComponent<UILabel>().text = "+" + _successChance.ToString();
		
		
		// Danger is never reduced, so it is at least 0 and is shown without a sign.
		infoItem.transform.FindChild("Text_DangerRate").GetComponent<UILabel>().text = _dangerChance.ToString();
		
		RegisterEvents();
	}
	
	public Avatar GetAvatar()
	{
		return this.m_ptrAvatar;
	}
	
	public void RegisterEvents()
	{
		
	}

	public void UnRegisterEvents()
	{
	}

	public void Event_Handler_Callback(EventId type, object data)
	{
		switch (type)
		{
		}
	}

};
