/*
 * Builds and fills a training-selection screen. One shared instance registers for two click events
 * when it is constructed. createTrainingPopUp places a training item prefab under the panel's
 * draggable area and stores that panel, and the click handlers later write officer details or the
 * chosen training's cost and duration into it. Because both handlers read panelDisplay,
 * createTrainingPopUp must run before either event arrives.
 */
using System.Collections;
using UnityEngine;
using System;

public class TrainingItem 
 : IEventListener
{
	/// <summary>
	/// Created on the first SharedInstance call and returned on every later call.
	/// </summary>
	private static TrainingItem m_instance = null;
	private GameObject m_ptrdraggable;

	/// <summary>
	/// Each instance registers both listeners, including one built directly rather than through
	/// SharedInstance.
	/// </summary>
	public TrainingItem()
	{
		RegisterEvents();
	}

	public static TrainingItem SharedInstance()
	{
		if (m_instance == null) {
			m_instance = new TrainingItem ();
		}
		
		return m_instance;
	}

	/// <summary>
	/// Overwritten on each createTrainingPopUp call, so it refers only to the most recent item.
	/// </summary>
	GameObject infoItem;
	/// <summary>
	/// Read by both event branches and by displayHudCostDetails; it stays null until
	/// createTrainingPopUp has run.
	/// </summary>
	GameObject panelDisplay;

	public void createTrainingPopUp(GameObject objparent, Vector3 pos, OfficerTrainingInfo trainingInfo)
	{
		panelDisplay = objparent;
		// FindChild returns null for a missing path, so .gameObject would throw here.
		m_ptrdraggable = objparent.transform.FindChild ("Center_Pannel/DraggablePanel").gameObject;
		infoItem = Utility.instantiateGameObjectFormBundle (null, "UI/Prefabs/TrainingItem"); 
		// The object is named after the training code, and the same code is also written into its
		// "code" label.
		infoItem.name = trainingInfo.code;
		infoItem.transform.parent = m_ptrdraggable.transform;
		infoItem.transform.localScale = new Vector3 (0.85f, 0.85f, 0.85f);
		infoItem.transform.localPosition = pos;

		infoItem.transform.FindChild ("Text_CombatTraining").GetComponent<UILabel> ().text = trainingInfo.label;
		infoItem.transform.FindChild ("TextforCombat").GetComponent<UILabel> ().text = trainingInfo.description;
		infoItem.transform.FindChild ("TextforCombat").GetComponent<UILabel> ().fontSize = 44;
		infoItem.transform.FindChild ("code").GetComponent<UILabel> ().text = trainingInfo.code;

		// Hides the badges cost slot, which is the parent of the nested BottomPannel_dil.
		// displayHudCostDetails turns it back on only for a cost made up of badges alone.
		panelDisplay.transform.FindChild ("Bottom_Pannel/BottomPannel_01/BottomPannel_dil/BottomPannel_dil").parent.gameObject.SetActive (false);
	}

	public void RegisterEvents(){
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_OFFICERTRAININGINFO_CLICK, this);
		EventHandler.SharedInstance ().AddListener (EventId.EVENT_TRAININGINFO_CLICK, this);
	}

	public void UnRegisterEvents(){
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_OFFICERTRAININGINFO_CLICK, this);
		EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_TRAININGINFO_CLICK, this);
	}

	public void Event_Handler_Callback (EventId type, object data) {
		switch(type) {
		case EventId.EVENT_OFFICERTRAININGINFO_CLICK:
			// The data must be a Hashtable holding "OfficerId", otherwise the cast or the lookup
			// throws.
			Hashtable hashData = (Hashtable)data;
			string officerId = hashData["OfficerId"].ToString();
			Avatar currentAvatar = Avatar.GetAvatarByOfficerCode(officerId);
			panelDisplay.transform.FindChild ("Center_Pannel/Text_Captain").GetComponent<UILabel> ().text = currentAvatar.GetOfficerRankString();
			panelDisplay.transform.FindChild ("Left_Pannel/Text_CharacterName").GetComponent<UILabel> ().text = currentAvatar.GetAvatarGameObject().name.ToUpper();
			panelDisplay.transform.FindChild ("Center_Pannel/Text_HumanMale").GetComponent<UILabel> ().text = currentAvatar.GetOfficerInfo().gender.ToString();
			break;
		case EventId.EVENT_TRAININGINFO_CLICK:
			Hashtable hashData1 = (Hashtable)data;
			string trainingId = hashData1["TrainingId"].ToString();
			
			OfficerTrainingInfo currentInfo = UIController.GetSharedInstance().GetOfficerTrainingInfo(trainingId);
			OfficerTrainingCost trainingCost = RoomCostHelper.GetSharedInstance().GetTrainingInfoCost(trainingId, HUDdisplay.GetCurrentLevel());
			// Runs before displayHudCostDetails, which may start new blink animations.
			TextBlink.getSharedInstance().DestroyBlinkingAnimations(null);
			displayHudCostDetails(trainingCost.cost, panelDisplay.transform.FindChild("Bottom_Pannel/BottomPannel_01").transform);

			// trainingtime is parsed as a whole number of seconds; for example "5400" gives
			// "TRAINS IN :01:30:00".
			panelDisplay.transform.FindChild("Bottom_Pannel/BottomPannel_03/Text_Trains In").GetComponent<UILabel>().text = "TRAINS IN :" + GetFormattedTimeRemaining(int.Parse(currentInfo.trainingtime));
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Returns true only when command, power and research are all zero; badges are not checked.
	/// </summary>
	public bool ChecTrainingCostZero(OfficerTrainingCost current)
	{
		if(current.cost.command ==0 && current.cost.power == 0 && current.cost.research == 0)
		{
			return true;
		}
		return false;
	}
	
	private string GetFormattedTimeRemaining(int seconds)
	{
		TimeSpan t = new TimeSpan(0, 0, 0, seconds, 0);
		
		// TotalHours keeps whole days as hours, so 90061 seconds formats as "25:01:01" rather than
		// wrapping at 24.
		int hours = (int)t.TotalHours;
		
		return string.Format ("{0:D2}:{1:D2}:{2:D2}", hours, t.Minutes, t.Seconds);
	}

	/// <summary>
	/// TrainingItem is not a MonoBehaviour, so this runs only when something calls it explicitly.
	/// </summary>
	public void OnDestroy()
	{
		UnRegisterEvents ();
	}

	public void displayHudCostDetails (Cost _cost, Transform _parentObject){
		// True only for a cost made up of badges alone, for example command 0, research 0, power 0
		// and badges 5.
		bool se = false;
		if ((_cost.command==0) && (_cost.research==0) && (_cost.power==0) && ((_cost.badges!=0)) )
		{
			se = true;
		}

		Transform commandParent = _parentObject.FindChild("BottomPannel_01a");
		commandParent.gameObject.SetActive (true);
		UILabel commandNumeric = commandParent.FindChild("Numeric").GetComponent<UILabel>();
		string command = _cost.command.ToString();

		Transform researchParent = _parentObject.FindChild("BottomPannel_01b");
		researchParent.gameObject.SetActive (true);
		UILabel researchNumeric = researchParent.FindChild("Numeric").GetComponent<UILabel>();
		string research = _cost.research.ToString();

		Transform powerParent = _parentObject.FindChild("BottomPannel_01c");
		powerParent.gameObject.SetActive (true);
		UILabel powerNumeric = powerParent.FindChild("Numeric").GetComponent<UILabel>();
		string power = _cost.power.ToString();

		// The badges slot starts hidden and is shown only in the badges-only branch below.
		Transform badgesParent = _parentObject.FindChild("BottomPannel_dil");
		badgesParent.gameObject.SetActive (false);
		UILabel badgesNumeric = badgesParent.FindChild("BottomPannel_dil").GetComponent<UILabel>();
		string badges = _cost.badges.ToString();
		
		if (se)
		{
			// The depth comes from the slot sprite under panelDisplay, not from _parentObject.
			// Setting the label one level higher draws it above that sprite.
			int depthVal = panelDisplay.transform.FindChild("Bottom_Pannel/BottomPannel_01/BottomPannel_dil/BottomPannel_dil").parent.gameObject.GetComponent<UISprite>().depth;
			badgesNumeric.depth = depthVal + 1;
			commandParent.gameObject.SetActive(false);	
			researchParent.gameObject.SetActive(false);
			powerParent.gameObject.SetActive(false);
			badgesParent.gameObject.SetActive(true);
		}

		// Each resource follows the same order. If the HUD total is below the cost, the value
		// blinks; otherwise a zero cost blanks the label; otherwise the plain number is shown.
		if (HUDdisplay.g_iCommand < int.Parse(command))
		{ 
			TextBlink.getSharedInstance().setParentObject(commandParent);
			TextBlink.getSharedInstance().playBlinkAnimation(command, commandNumeric);
		}
		else if (int.Parse(command)==0)
		{
			commandNumeric.text = string.Empty;
		}
		else
		{
			commandNumeric.text = command;
		}
		
		if (HUDdisplay.g_iResearch < int.Parse(research))
		{ 
			TextBlink.getSharedInstance().setParentObject(researchParent);
			TextBlink.getSharedInstance().playBlinkAnimation(research, researchNumeric);
		}
		else if (int.Parse(research)==0)
		{
			researchNumeric.text = string.Empty;
		}
		else
		{
			researchNumeric.text = research;
		}		
		
		if (HUDdisplay.g_iPower < int.Parse(power))
		{ 
			TextBlink.getSharedInstance().setParentObject(powerParent);
			TextBlink.getSharedInstance().playBlinkAnimation(power, powerNumeric);
		}
		else if (int.Parse(power)==0)
		{
			powerNumeric.text = string.Empty;
		}
		else
		{
			powerNumeric.text = power;
		}
		
		// Badges are compared against the HUD dilithium total.
		if (HUDdisplay.g_iDilithium < int.Parse(badges))
		{
			TextBlink.getSharedInstance().setParentObject(badgesParent);
			TextBlink.getSharedInstance().playBlinkAnimation(badges, badgesNumeric);
		}
		else if (int.Parse(badges)==0)
		{
			badgesNumeric.text = string.Empty;
		}
		else
		{	
			badgesNumeric.text = badges;
		}
	}
	
}
