/*
 * Looks up the officers assigned to eight ranks and shows their names in an officer panel. The
 * constructor fetches each rank's assigned Avatar once and disables the collider on each one
 * found, so those officer objects stop receiving physics raycast hits. SetOfficersItem later finds
 * one label per rank under the panel and writes the officer's trimmed game object name into it.
 * Because of this, it shows the assignments as they were when the item was constructed.
 */
using UnityEngine;

public class OfficersItem
{
	
	private UILabel lbl_CaptainName;
	
	private UILabel lbl_CommunicationName;
	
	private UILabel lbl_CouncelorName;
	
	private UILabel lbl_enginerName;
	
	private UILabel lbl_HelsmanName;
	
	private UILabel lbl_MedicalName;
	
	private UILabel lbl_ScienceName;
	
	private UILabel lbl_SecurityName;
	
	private UILabel lbl_FirstOfficersName;
	
	/// <summary>
	/// Each Avatar field is null when no officer holds that rank, and each use below checks for
	/// null first.
	/// </summary>
	private Avatar captain;
	
	private Avatar communication ;
	
	private Avatar counselor;
	
	private Avatar engineer;
	
	private Avatar helsman;
	
	private Avatar medical;
	
	private Avatar firstmate;
	
	private Avatar security;
	
	public OfficersItem()
	{
		
		// Every rank is handled the same way: look up the assigned officer, then disable its
		// collider if one was found.
		captain = Avatar.GetAssignedOfficerAtRank(EOfficerRank.captain);
		
		
		if(captain!=null)
		{
			
			captain.GetAvatarGameObject().collider.enabled = false;
			
		}
		
		communication = Avatar.GetAssignedOfficerAtRank(EOfficerRank.comm);
		
		if(communication!=null)
		{
			
			communication.GetAvatarGameObject().collider.enabled = false;
			
		}
		
		counselor = Avatar.GetAssignedOfficerAtRank(EOfficerRank.counselor);
		
		if(counselor!=null)
		{
			
			counselor.GetAvatarGameObject().collider.enabled = false;
			
		}
		
		engineer = Avatar.GetAssignedOfficerAtRank(EOfficerRank.engineer);
		
		if(engineer!=null)
		{
			
			engineer.GetAvatarGameObject().collider.enabled = false;
			
		}
		
		helsman = Avatar.GetAssignedOfficerAtRank(EOfficerRank.helmsman);
		
		if(helsman!=null)
		{
			
			helsman.GetAvatarGameObject().collider.enabled =false;
			
		}
		
		medical = Avatar.GetAssignedOfficerAtRank(EOfficerRank.medical);
		
		if(medical!=null)
		{
			
			medical.GetAvatarGameObject().collider.enabled = false;
			
		}
		
		firstmate = Avatar.GetAssignedOfficerAtRank(EOfficerRank.firstofficer);
		
		if(firstmate!=null)
		{
			
			firstmate.GetAvatarGameObject().collider.enabled =false;
			
		}
		
		security = Avatar.GetAssignedOfficerAtRank(EOfficerRank.security);
		
		if(security!=null)
		{
			
			security.GetAvatarGameObject().collider.enabled =false;
			
		}
		
	}
	
	/// <summary>
	/// Label paths are fixed child names under the panel, such as AvatarTopShape_01/Text_Captain.
	/// FindChild returns null for a missing path, and the chained GetComponent call then throws
	/// NullReferenceException.
	/// </summary>
	public void SetOfficersItem(Transform officerPanel)
	{
		///THE BELOW CODE SETS THE TEXT OF THE OFFICER IF HE IS ASSIGEND.
		
		lbl_CaptainName = officerPanel.transform.FindChild("AvatarTopShape_01/Text_Captain").GetComponent<UILabel>();
		
		if(captain!=null)
		{
			
			// The label shows the officer's game object name passed through
			// Avatar.trimOfficerName.
			lbl_CaptainName.text =	Avatar.trimOfficerName(captain.GetAvatarGameObject().name);
			
		}
		else
		{
			
			// Only the captain, comm and counselor labels fall back to SELECT when no officer is
			// assigned; the other labels keep whatever text they already had.
			lbl_CaptainName.text = "SELECT";
			
		}
		
		lbl_FirstOfficersName = officerPanel.transform.FindChild("AvatarTopShape_02/Text_1st Officers").GetComponent<UILabel>();
		
		if(firstmate!=null)
		{
			lbl_FirstOfficersName.text	=Avatar.trimOfficerName(firstmate.GetAvatarGameObject().name);
			
		}
		
		lbl_MedicalName = officerPanel.transform.FindChild("AvatarTopShape_03/Text_Medical").GetComponent<UILabel>();
		
		if(medical!=null)
		{
			lbl_MedicalName.text =	Avatar.trimOfficerName(medical.GetAvatarGameObject().name);
		}
		
		
		lbl_enginerName = officerPanel.transform.FindChild("AvatarTopShape_04/Text_Engineer").GetComponent<UILabel>();
		
		if(engineer!=null)
		{
			lbl_enginerName.text = Avatar.trimOfficerName(engineer.GetAvatarGameObject().name);
		}
		
		lbl_HelsmanName = officerPanel.transform.FindChild("AvatarTopShape_05/Text_Helmsman").GetComponent<UILabel>();
		
		if(helsman!=null)
		{
			lbl_HelsmanName.text = Avatar.trimOfficerName(helsman.GetAvatarGameObject().name);
		}
		
		lbl_SecurityName = officerPanel.transform.FindChild("AvatarTopShape_06/Text_Security").GetComponent<UILabel>();
		
		if(security!=null)
		{
			lbl_SecurityName.text = Avatar.trimOfficerName(security.GetAvatarGameObject().name);
		}
		
		lbl_CommunicationName = officerPanel.transform.FindChild("AvatarTopShape_07/Text_Comm").GetComponent<UILabel>();
		
		if(communication!=null)
		{
			lbl_CommunicationName.text = Avatar.trimOfficerName(communication.GetAvatarGameObject().name);
		}
		else
		{
			
			lbl_CommunicationName.text = "SELECT";
			
		}
		
		lbl_CouncelorName = officerPanel.transform.FindChild("AvatarTopShape_08/Text_Cousellor").GetComponent<UILabel>();
		
		if(counselor!=null)
		{
			lbl_CouncelorName.text = Avatar.trimOfficerName(counselor.GetAvatarGameObject().name);
		}
		else
		{
			
			lbl_CouncelorName.text = "SELECT";
			
		}
		
	}
	
}
