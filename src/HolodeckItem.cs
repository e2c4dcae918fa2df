/*
 * Creates one holodeck list row for an episode, red alert or away mission and fills it from the
 * task's data. The constructor instantiates the row prefab under the items scroll view, places it,
 * numbers it and tags it. It then takes the quadrant label, a kind caption, the task label, four
 * costs and the quadrant code from whichever info type the task is and hands them to ParseData.
 * ParseData writes these into the row's labels and planet sprite, then starts a blink on each cost
 * label whose amount exceeds the player's matching HUD total.
 */
using UnityEngine;

public class HolodeckItem
{
	private GameObject missionItem;
	
	private GameObject 	m_ptrdraggable;
	
	public HolodeckItem (GameObject objparent,Vector3 pos,BaseTasks taskInfo,int index)
	{
		//set parent fo scroll view ////////////
		m_ptrdraggable  =objparent.transform.FindChild("CenterPanel/ScrollViewForItems").gameObject;
		
		//create mission item object //////////
		missionItem 	= 	Object.Instantiate (Resources.Load("UI/Prefabs/HolodeckItem")) as GameObject;
		
		//set parent ////////////
		missionItem.transform.parent = m_ptrdraggable.transform;
		
		//set position //////////
		missionItem.transform.localPosition = 						pos;
		
		// Assigning transform.parent keeps the world scale, so the local scale is reset here so
		// the row takes on the scroll view's own scale.
		missionItem.transform.localScale 	= 						new Vector3(1,1,1);
		
		// The row shows the caller's index as text, so an index of 3 becomes "3".
		missionItem.transform.FindChild("Index").GetComponent<UILabel>().text	=	index.ToString();
		
		missionItem.transform.tag = 						"HolodeckItem";
		
		//parsing function ////////////	
		if(taskInfo.GetType()==typeof(EpisodesInfo))
		{
			// Costs are passed in the order power, badges, research, command, which ParseData
			// receives as costR, costP, costB and costY.
			ParseData(((EpisodesInfo)taskInfo).quadrantLabel, "EPISODE", 	((EpisodesInfo)taskInfo).label, ((EpisodesInfo)taskInfo).cost.power.ToString(), ((EpisodesInfo)taskInfo).cost.badges.ToString(), ((EpisodesInfo)taskInfo).cost.research.ToString(), ((EpisodesInfo)taskInfo).cost.command.ToString(),((EpisodesInfo)taskInfo).quadrantCode);	
		}
		else if(taskInfo.GetType()==typeof(RedAlertInfo))
		{
			ParseData(((RedAlertInfo)taskInfo).quadrantLabel, 	"RED ALERT", 	((RedAlertInfo)taskInfo).label, 	((RedAlertInfo)taskInfo).cost.power.ToString(), ((RedAlertInfo)taskInfo).cost.badges.ToString(), ((RedAlertInfo)taskInfo).cost.research.ToString(), ((RedAlertInfo)taskInfo).cost.command.ToString(),((RedAlertInfo)taskInfo).quadrantCode);			
		}
		else if(taskInfo.GetType()==typeof(AwayMissionInfo))
		{
			ParseData(((AwayMissionInfo)taskInfo).quadrantLabel, "AWAY MISSION", 	((AwayMissionInfo)taskInfo).label, ((AwayMissionInfo)taskInfo).cost.power.ToString(), ((AwayMissionInfo)taskInfo).cost.badges.ToString(), ((AwayMissionInfo)taskInfo).cost.research.ToString(), ((AwayMissionInfo)taskInfo).cost.command.ToString(),((AwayMissionInfo)taskInfo).quadrantCode);					
		}
	}
	
	
	/// <summary>
	/// Parameters are positional. The three texts fill TextOne to TextThree, each cost fills the
	/// cost label under costR, costP, costB or costY, and code names the planet sprite.
	/// </summary>
	private void ParseData(string _TextOne,string _TextTwo,string  _TextThree,string  _costR,string  _costP,string  _costB,string  _costY,string code){
		
		
		
		GameObject obj;
		
		obj = (GameObject)missionItem.transform.FindChild("mainboxone/TextOne").gameObject;
		
		UILabel lblTextOne = obj.GetComponent<UILabel>();
		
		lblTextOne.text	=	_TextOne;
		
		obj = (GameObject)missionItem.transform.FindChild("mainboxone/TextTwo").gameObject;
		
		UILabel lblTextTwo = obj.GetComponent<UILabel>();
		
		lblTextTwo.text=_TextTwo;
		
		obj = (GameObject)missionItem.transform.FindChild("mainboxone/TextThree").gameObject;
		
		UILabel lblTextThree = obj.GetComponent<UILabel>();
		
		lblTextThree.text=_TextThree;
		
		obj = (GameObject)missionItem.transform.FindChild("costR/cost").gameObject;
		
		UILabel lblCostR = obj.GetComponent<UILabel>();
		
		lblCostR.text=_costR;
		
		
		
		
		
		obj = (GameObject)missionItem.transform.FindChild("costP/cost").gameObject;
		
		UILabel lblCostP = obj.GetComponent<UILabel>();
		
		lblCostP.text=_costP;
		
		
		
		
		obj = (GameObject)missionItem.transform.FindChild("costB/cost").gameObject;
		
		UILabel lblCostB = obj.GetComponent<UILabel>();
		
		lblCostB.text=_costB;
		
		
		
		
		obj = (GameObject)missionItem.transform.FindChild("costY/cost").gameObject;
		
		UILabel lblCostY = obj.GetComponent<UILabel>();
		
		lblCostY.text=_costY;
		
		
		
		obj = (GameObject)missionItem.transform.FindChild("leftboxone/Planet").gameObject;
		
		UISprite imgPlanet = obj.GetComponent<UISprite>();
		
		// The sprite name is the quadrant code with a _3 suffix, so a code of Q2 selects sprite
		// Q2_3, drawn at 90 by 90.
		imgPlanet.spriteName=code+"_3";
		
		imgPlanet.height=90;
		
		imgPlanet.width=90;
		
		
		//blinking of the stats
		
		
		if(HUDdisplay.g_iCommand<int.Parse(_costY)){
			
			// A cost blinks only when the HUD total is strictly below it: with a command total of
			// 5, a cost of 8 blinks and a cost of 5 does not. int.Parse throws FormatException if
			// a cost string is not a whole number.
			Transform	costsParentTransform = missionItem.transform.FindChild("costY");
			GameObject costsObject = costsParentTransform.FindChild("cost").gameObject;
			UILabel costLabel = costsObject.GetComponent<UILabel>();
			// CALL THIS FUNCTION WITH PARENT TRANSFROM
			TextBlink.getSharedInstance().setParentObject(costsParentTransform);
			
			// setParentObject must be called on the shared TextBlink before the play call, which
			// animates the label at font size 30 using the cost text.
			TextBlink.getSharedInstance().playBlinkAnimationWithFontSize(30, _costY, costLabel);
			
		}
		
		// The research total is checked against costB, which carries the task's research cost.
		if(HUDdisplay.g_iResearch<int.Parse(_costB))
		{
			
			
			Transform	costParentTransform = missionItem.transform.FindChild("costB");
			GameObject costObject = costParentTransform.FindChild("cost").gameObject;
			
			UILabel costLabel = costObject.GetComponent<UILabel>();
			
			// CALL THIS FUNCTION WITH PARENT TRANSFROM
			TextBlink.getSharedInstance().setParentObject(costParentTransform);
			TextBlink.getSharedInstance().playBlinkAnimationWithFontSize(30, _costB, costLabel);
		}
		
		if(HUDdisplay.g_iPower<int.Parse(_costR)){
			
			
			Transform	costParentTransform =  missionItem.transform.FindChild("costR");
			
			GameObject costObject = costParentTransform.FindChild("cost").gameObject;
			
			UILabel costLabel = costObject.GetComponent<UILabel>();
			
			TextBlink.getSharedInstance().setParentObject(costParentTransform);
			
			TextBlink.getSharedInstance().playBlinkAnimationWithFontSize(30, _costR, costLabel);
		}
		
		// Here the dilithium total is checked against costP, which the constructor fills with the
		// badges cost.
		if(HUDdisplay.g_iDilithium<int.Parse(_costP)){
			
			
			Transform	costParentTransform = missionItem.transform.FindChild("costP");
			
			GameObject costObject = costParentTransform.FindChild("cost").gameObject;
			
			UILabel costLabel = costObject.GetComponent<UILabel>();
			
			
			
			// CALL THIS FUNCTION WITH PARENT TRANSFROM
			TextBlink.getSharedInstance().setParentObject(costParentTransform);
			
			TextBlink.getSharedInstance().playBlinkAnimationWithFontSize(30, _costP, costLabel);
		}
		
		
		
	}
	
}
