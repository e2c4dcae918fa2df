/*
 * Builds a video-ad popup under the GameUI camera anchor and fills its labels, sprite and buttons
 * according to EVidStatus. Initialize must be called first. It reparents the object, stores the
 * status and picks one of four layouts, then registers the exit button's first click handler as
 * the device back button action. The claim and ok handlers clear AdQueueController's popup-active
 * flag, fire an accepted or rejected event that carries the stored status, and destroy the popup.
 * The free-user layout shows a random quote with its rule number, together with the current and
 * next reward.
 */
using UnityEngine;
using System.Collections.Generic;

public class VideoAdPopupBehaviour : MonoBehaviour 
{
	/// <summary>
	/// Set in Initialize. ShowVideoAdPopup reads it to choose the claim texts, and it is sent with
	/// the accept or reject event.
	/// </summary>
	private EVidStatus m_eVidStatus;

	public void Initialize(EVidStatus vidStatus, Cost income, Cost nextIncome)
	{
		// Scale and position are set after reparenting, so they are local to Camera/Anchor.
		transform.parent = GameObject.Find("GameUI").transform.FindChild("Camera/Anchor");

		transform.localScale = new Vector3(1,1,1);

		transform.localPosition = new Vector3(0, -7f, 0);

		m_eVidStatus = vidStatus;
		// DailyIncomError and PlayVideo share one layout and differ only in the claim texts; a
		// status that matches no branch leaves the prefab layout unchanged.
		if (vidStatus == EVidStatus.FreeUser_DailyIncomError || vidStatus == EVidStatus.FreeUser_PlayVideo)
		{
			ShowVideoAdPopup(income,nextIncome);
		}
		else if (vidStatus == EVidStatus.FreeUser_VideoNotAvailable)
		{
			VideoNotAvailablePopup();
		}
		else if (vidStatus == EVidStatus.VideoLimitCrossed)
		{
			VidAdLimitCrossedPopup();
		}
		else if (vidStatus == EVidStatus.PremiumUser_PlayVideoOnceInLifeTime)
		{
			PremiumUserFirstTimeVideoAdPopup();
		}

		// Only the first onClick delegate of the exit button is registered, so the device back
		// button acts like tapping exit; the list must hold at least one delegate.
		List<EventDelegate> callbackFunctions = transform.FindChild("Buttons/Btn_Exit").GetComponent<UIButton>().onClick;
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate(callbackFunctions[0]);
	}

	public void OnClickClaim()
	{
		// Cleared before the popup is destroyed so that AdQueueController no longer treats a popup
		// as open.
		AdQueueController.SharedInstance().m_bVideoAdPopUpActive = false;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_VIDEO_STATUS_POPUP_ACCEPTED, m_eVidStatus);
		Destroy(gameObject);
	}

	public void OnClickOk()
	{
		AdQueueController.SharedInstance().m_bVideoAdPopUpActive = false;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_VIDEO_STATUS_POPUP_REJECTED, m_eVidStatus);
		Destroy(gameObject);
	}

	#region Shows ruleofacq messsage
	// Get a message from rule of acq
	private string GetRandomMsgForPlayVideo()
	{
		// Each entry is the quote, an @ separator and its rule number; ShowVideoAdPopup splits on
		// @, so a quote must not itself contain @.
		string[] rulesOfAcqMsgs = {
									  "Once you have their money, you never give it back." + "@1",
									  "Never spend more for an acquisition than you have to." + "@3",
									  "Never allow family to stand in the way of opportunity." + "@6",
									  "Keep your ears open." + "@7",
									  "Opportunity plus instinct equals profit." + "@9",
									  "Greed is eternal." + "@10",
									  "A deal is a deal." + "@16",
									  "A Ferengi without profit is no Ferengi at all." + "@18",
									  "Never place friendship above profit." + "@21",
									  "A wise man can hear profit in the wind." + "@22",
									  "Never make fun of a Ferengi's mother." + "@31",
									  "It never hurts to suck up to the boss." + "@33",
									  "War is good for business." + "@34",
									  "Peace is good for business." + "@35",
									  "Expand or die." + "@45",
									  "Never trust a man wearing a better suit than your own." + "@47",
									  "The bigger the smile, the sharper the knife." + "@48",
									  "Good customers are as rare as latinum. Treasure them." + "@57",
									  "Free advice is seldom cheap." + "@59",
									  "The riskier the road, the greater the profit." + "@62",
									  "Knowledge equals profit." + "@74",
									  "Home is where the heart is, but the stars are made of latinum." + "@75",
									  "Females and finances don't mix." + "@4",
									  "Expand or die." + "@95",
									  "Every man has his price." + "@98",
									  "Nature decays, but latinum lasts forever." + "@102",
									  "Sleep can interfere with..." + "@103",
									  "Dignity and an empty sack is worth the sack." + "@109",
									  "Treat people in your debt like family. Exploit them." + "@111",
									  "You can't make a deal if you're dead." + "@125",
									  "Wives serve, brothers inherit." + "@139",
									  "Whisper your way to success." + "@168",
									  "Hear all, trust nothing." +"@190",
									  "Never begin a negotiation on an empty stomach." + "@214",
									  "You can't free a fish from water." + "@217",
									  "Latinum lasts longer than lust." + "@229",
									  "Never be afraid to mislabel a product." + "@239",
									  "Never allow doubt to tarnish your lust for latinum." + "@263",
									  "No good deed ever goes unpunished." + "@285",
									  "When Morn leaves, it's all over." + "@286"
		};

		System.Random rnd = new System.Random();
		// Next returns 0 up to one less than the length, i.e. 0 to 39 for these 40 entries, so
		// every quote can be picked.
		int randomInt = rnd.Next(rulesOfAcqMsgs.Length);
		return (rulesOfAcqMsgs[randomInt]);
	}

	// Shows the popup
	void ShowVideoAdPopup(Cost income,Cost nextIncome)
	{
		Color32 redColor = new Color32(255,0,0,255);
		Color32 yellowColor = new Color32(255, 255, 0, 255);
		Color32 blueColor = new Color32(0, 116, 179, 255);
		Color32 purpleColor = new Color32(185, 82, 141, 255);
		int newRewardCount = 0;
		int nextRewardCount = 0;
		string rewardType = string.Empty;
		string nextRewardType = string.Empty;
		string spriteName = string.Empty;
		Color rewardColor = Color.white;
		Vector3 spritePos = new Vector3(290, 120, 0);
		Vector3 spriteScale = Vector3.one;
		// Only the first positive income field is shown, checked in the order command, research,
		// power, badges; e.g. command 0 and research 5 shows 5 RESEARCH in blue. If none is
		// positive, the count stays 0 and the type and sprite name stay empty.
		if (income.command > 0)
		{
			newRewardCount = income.command;
			rewardType = "command";
			spriteName = "TREXELS_UI_HUD+ROOMS-22-iPADhi"; // Command sprite
			rewardColor = yellowColor;
		}
		else if (income.research > 0)
		{
			newRewardCount = income.research;
			rewardType = "research";
			spriteName = "TREXELS_UI_HUD+ROOMS-25-iPADhi"; // Research sprite
			rewardColor = blueColor;
		}
		else if (income.power > 0)
		{
			newRewardCount = income.power;
			rewardType = "power";
			spriteName = "TREXELS_UI_HUD+ROOMS-28-iPADhi"; // Power sprite
			rewardColor = redColor;

			// The power and dilithium sprites each get their own x position, and the dilithium
			// sprite is also narrowed to 0.6 width.
			spritePos = new Vector3(235, 120, 0);
		}
		else if (income.badges > 0)
		{
			newRewardCount = income.badges;
			rewardType = "dilithium";
			spriteName = "TREXELS_UI_HUD+ROOMS-31-iPADhi"; // Dilithium sprite
			rewardColor = purpleColor;

			spritePos = new Vector3(255, 120, 0);
			spriteScale = new Vector3(0.6f, 1, 1);
		}

		// The next reward uses the same field order but only sets text; it has no sprite or color.
		if (nextIncome.command > 0)
		{
			nextRewardCount = nextIncome.command;
			nextRewardType = "command";
		}
		else if (nextIncome.research > 0)
		{
			nextRewardCount = nextIncome.research;
			nextRewardType = "research";
		}
		else if (nextIncome.power > 0)
		{
			nextRewardCount = nextIncome.power;
			nextRewardType = "power";
		}
		else if (nextIncome.badges > 0)
		{
			nextRewardCount = nextIncome.badges;
			nextRewardType = "dilithium";
		}

		// Element 0 is the quote and element 1 the rule number; e.g. Greed is eternal.@10 gives
		// the heading RULE OF ACQUISITION #10 and the quote GREED IS ETERNAL.
		string[] msgsArr = GetRandomMsgForPlayVideo().Split('@');
		string ruleofacq_num = msgsArr[1];
		transform.FindChild("BG/TopBgs/heading").GetComponent<UILabel>().text = "RULE OF ACQUISITION #" + msgsArr[1];
		
		UILabel quoteLabel = transform.FindChild("BG/Center/Lbl_Quote").GetComponent<UILabel>();
		quoteLabel.text = msgsArr[0].ToUpper();
		UILabel contentLabel = transform.FindChild("BG/Center/Lbl_Content").GetComponent<UILabel>();
		contentLabel.text = "NEXT REWARD : "+ nextRewardCount + " " + nextRewardType.ToUpper() + "\n\nSUBSEQUENT VISITS SHALL FIND YOU INCREASINGLY REWARDED.";
		// A left pivot keeps the multi-line text aligned to the start of the label.
		contentLabel.pivot = UIWidget.Pivot.Left;

		string claimLblStr = string.Empty;
		string claimButtonLbl = string.Empty;
		// Only the two free-user statuses reach this method, and each sets its own prompt and
		// button text; any other status would leave both texts empty.
		if (m_eVidStatus == EVidStatus.FreeUser_DailyIncomError)
		{
			claimLblStr = "TAP ON CLAIM, GET";
			claimButtonLbl = "CLAIM";
		}
		else if (m_eVidStatus == EVidStatus.FreeUser_PlayVideo)
		{
			claimLblStr = "WATCH A VIDEO, GET";
			claimButtonLbl = "WATCH";
		}

		UILabel tapOnLabel = transform.FindChild("BG/Center/Lbl_TapOn").GetComponent<UILabel>();
		tapOnLabel.text = claimLblStr;
		tapOnLabel.pivot = UIWidget.Pivot.Left;

		transform.FindChild("Buttons/Btn_Claim/Btn2_lbl").GetComponent<UILabel>().text = claimButtonLbl;
			
		UILabel rewardsLabel = transform.FindChild("BG/Center/Lbl_Rewards").GetComponent<UILabel>();
		rewardsLabel.text = newRewardCount + " " + rewardType.ToUpper() ;
		// The label and the sprite share one color, so each reward type reads as a single color
		// pair.
		rewardsLabel.color = rewardColor;

		UISprite rewardSprite = transform.FindChild("BG/Center/Reward").GetComponent<UISprite>();
		rewardSprite.spriteName = spriteName;
		rewardSprite.color = rewardColor;
		rewardSprite.transform.localPosition = spritePos;
		rewardSprite.transform.localScale = spriteScale;
		
	}

	/// <summary>
	/// Thank-you layout: the TapOn label is reused as a large centered THANK YOU!, the content is
	/// centered below it, the exit button is moved, and the reward, claim and quote widgets are
	/// hidden.
	/// </summary>
	void PremiumUserFirstTimeVideoAdPopup()
	{
		transform.FindChild("BG/TopBgs/heading").GetComponent<UILabel>().text =  "QUARK'S OUTPOST" ;
		
		UILabel tapOnLabel = transform.FindChild("BG/Center/Lbl_TapOn").GetComponent<UILabel>();
		tapOnLabel.text = "THANK YOU!";
		tapOnLabel.fontSize = 100;
		tapOnLabel.pivot = UIWidget.Pivot.Center;
		tapOnLabel.transform.localPosition = new Vector3(60, 140, 0);

		UILabel contentLabel = transform.FindChild("BG/Center/Lbl_Content").GetComponent<UILabel>();
		contentLabel.text = "Rewards should always be earned, but by being a valuable Trekkie, Quark says you have earned it!";
		contentLabel.pivot = UIWidget.Pivot.Center;
		contentLabel.transform.localPosition = new Vector3(85, 20, 0);
		contentLabel.fontSize = 50;

		transform.FindChild("Buttons/Btn_Exit").localPosition = new Vector3(60, -90, 0);

		transform.FindChild("BG/Center/Lbl_Rewards").gameObject.SetActive(false);
		transform.FindChild("BG/Center/Reward").gameObject.SetActive(false);
		transform.FindChild("Buttons/Btn_Claim").gameObject.SetActive(false);
		transform.FindChild("BG/Center/Lbl_Quote").gameObject.SetActive(false);
	}

	/// <summary>
	/// Only the heading, the centered content and the moved exit button stay visible; the TapOn and
	/// ThankYou labels are hidden as well.
	/// </summary>
	void VidAdLimitCrossedPopup()
	{
		transform.FindChild("BG/TopBgs/heading").GetComponent<UILabel>().text =  "QUARK'S OUTPOST" ;

		transform.FindChild("Buttons/Btn_Exit").localPosition = new Vector3(60, -90, 0);

		UILabel contentLabel = transform.FindChild("BG/Center/Lbl_Content").GetComponent<UILabel>();
		contentLabel.text = "What, you think my lobes are made up of latinum? Come back tomorrow and we will strike a new deal.";
		contentLabel.pivot = UIWidget.Pivot.Center;
		contentLabel.transform.localPosition = new Vector3(85, 75, 0);
		contentLabel.fontSize = 50;

		transform.FindChild("BG/Center/Lbl_TapOn").gameObject.SetActive(false);
		transform.FindChild("BG/Center/Lbl_Rewards").gameObject.SetActive(false);
		transform.FindChild("BG/Center/Reward").gameObject.SetActive(false);
		transform.FindChild("Buttons/Btn_Claim").gameObject.SetActive(false);
		transform.FindChild("BG/Center/Lbl_ThankYou").gameObject.SetActive(false);
		transform.FindChild("BG/Center/Lbl_Quote").gameObject.SetActive(false);
	}

	/// <summary>
	/// Uses the same layout as VidAdLimitCrossedPopup; only the heading and the message differ.
	/// </summary>
	void VideoNotAvailablePopup()
	{
		transform.FindChild("BG/TopBgs/heading").GetComponent<UILabel>().text =  "QUARK'S VIDEO EMPORIUM" ;
		
		transform.FindChild("Buttons/Btn_Exit").localPosition = new Vector3(60, -90, 0);
		
		UILabel contentLabel = transform.FindChild("BG/Center/Lbl_Content").GetComponent<UILabel>();
		contentLabel.text = "Riches demand patience! A mere minute and you will be presented with the next opportunity.";
		contentLabel.pivot = UIWidget.Pivot.Center;
		contentLabel.transform.localPosition = new Vector3(85, 75, 0);
		contentLabel.fontSize = 50;
		
		transform.FindChild("BG/Center/Lbl_TapOn").gameObject.SetActive(false);
		transform.FindChild("BG/Center/Lbl_Rewards").gameObject.SetActive(false);
		transform.FindChild("BG/Center/Reward").gameObject.SetActive(false);
		transform.FindChild("Buttons/Btn_Claim").gameObject.SetActive(false);
		transform.FindChild("BG/Center/Lbl_ThankYou").gameObject.SetActive(false);
		transform.FindChild("BG/Center/Lbl_Quote").gameObject.SetActive(false);
	}
	#endregion
}
