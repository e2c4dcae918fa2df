/*
 * Picks, plays and rewards rewarded video ads across several ad network wrappers, and caps how
 * many a user may watch per calendar day. One shared instance subscribes to game events when it is
 * created. EVENT_PLAY_VIDEO_ADS makes PlayVideoAd choose a status and open the popup, accepting
 * the popup makes FreeUserShowVideoAccepted pick a ready network, and that network's
 * EVENT_VIDEO_ADS_FULLY_SHOWN brings control back to ShowRewardScreen to grant the reward. Limits,
 * level gates and reward tables come from the master config in MainDriver, while the daily count,
 * rotation index and priority-network count persist in PlayerPrefs. initValuesFromSk should run
 * before initializeVideoAdSdks, otherwise the priority slot is still index 0.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AdQueueController : IEventListener 
{
	/// <summary>
	/// Ads watched today across all networks, mirrored to the "NoOfAdsShown" pref and compared
	/// against m_iMaxAdsToBeShown.
	/// </summary>
	public int noOfAdsShown;
	
	/// <summary>
	/// Daily cap read from config; free and premium users use different keys.
	/// </summary>
	private int m_iMaxAdsToBeShown;
	private bool m_bIsPremiumUser;
	/// <summary>
	/// Position in the ads list where the next search for a ready network starts; SelectAd wraps it
	/// with modulo, so it may run past the list length.
	/// </summary>
	private int curAdIndex;
	private int nativeXAdsCount_shown;
	/// <summary>
	/// Minimum player level for the video button; 0 or -1 turns the feature off.
	/// </summary>
	private int m_iMinLevelForVidApp = 0;
	/// <summary>
	/// Number of shows on the priority network up to which that network is tried first.
	/// </summary>
	private int m_iPriorityAdOffset;
	/// <summary>
	/// An index into the ads list, not an EAdType value, naming the network to try first.
	/// </summary>
	private int m_iPriorityAdType;
	
	/// <summary>
	/// Reward promised for the current ad; Cost.zero means no reward has been rolled yet.
	/// </summary>
	private Cost curRewardData;
	/// <summary>
	/// Reward for the following ad, shown in the popup in advance and promoted to current once a
	/// reward is granted.
	/// </summary>
	private Cost nextRewardData;

	/// <summary>
	/// Network wrappers in the order they were successfully built; curAdIndex and m_iPriorityAdType
	/// index into this list.
	/// </summary>
	private List<Ads> ads;
	/// <summary>
	/// Base reward amount per reward slot, parsed from "videoAdRewards".
	/// </summary>
	private List<int> videoAdRewardsList;
	/// <summary>
	/// Per-slot spread around the base amount, parallel to videoAdRewardsList.
	/// </summary>
	private List<int> videoAdRewardOffsetList;
	private Timer m_ptrITimer;
	private ERewardType m_eCurRewardTypeForPremiumUser;
	private ERewardType m_eNextRewardTypeForPremiumUser;
	/// <summary>
	/// Reward type per slot index, parallel to videoAdRewardsList.
	/// </summary>
	private Dictionary<int,ERewardType> videoAdRewardDetailsDict;

	private static AdQueueController m_instance;
	public bool m_bVideoAdPopUpActive = false;

	private int adcolonyAdsCount;
	private int nativeXAdsCount;
	private int vungleAdsCount;
	private int unityAdsCount;

	#region PUBLIC API'S
	//////////////////////////////////////////////////////////////////////////////////////////
	
	
	private AdQueueController()
	{
		// The constructor subscribes to the ad events, so the first SharedInstance call is what
		// wires the controller into EventHandler.
		RegisterEvents();
	}

	public static AdQueueController SharedInstance ()
	{
		if (m_instance == null) 
		{
			m_instance = new AdQueueController();
		}
		return m_instance;
	}

	public void initializeDataForVideoAds()
	{
		// The premium flag is read first because initValuesFromSk picks its config keys by it.
		this.m_bIsPremiumUser = SessionManager.SharedInstance().GetISPremiunUser();
		initValuesFromSk();
		SetValueFromPlayerPref();
	}

	public void setUserAsPremiumUserOnInappSuccess()
	{
		// Setting the flag before rereading config makes the premium limit and premium level keys
		// apply at once.
		isPremiumUser = true;
		initValuesFromSk();
		// Swaps the video button icon to the gift box for premium users.
		GameObject go = UIController.GetSharedInstance().m_ptrvideoAd.transform.FindChild("Vid Symbol").gameObject;
		go.GetComponent<UISprite>().spriteName = "giftbox";
		// Rereading prefs also broadcasts the remaining count under the new limit.
		SetValueFromPlayerPref();
	}

	public bool canShowAdsButtonToThisUser()
	{
		// A level gate of 0 or -1 hides the button. Example: with gate 5, level 5 returns true and
		// level 4 returns false.
		if(m_iMinLevelForVidApp == 0 || m_iMinLevelForVidApp == -1)
		{
			return false;
		}
		
		int level = HUDdisplay.g_icurrentLevel;
		
		if(level >= m_iMinLevelForVidApp)
		{
			return true;
		}
		return false;
	}

	public void SetRemainingVidCount()
	{
		// Broadcasts the remaining daily count so listeners can refresh what they show.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_UPDATE_VID_COUNT, GetRemainingVidCount());
	}

	////Get value from SK
	public void initValuesFromSk()
	{
		// Without the master config nothing is read, and every limit keeps its previous value (0
		// on first use, which also keeps the button hidden).
		if(MainDriver.GetSharedInstance().g_hashMasterValue == null)
		{
			return;
		}

		if(isPremiumUser == false)
		{
			// int.Parse throws if the configured value is not an integer.
			m_iMaxAdsToBeShown = int.Parse(MainDriver.GetSharedInstance().g_hashMasterValue["videoAdRewardLimitation"].ToString());
		}
		else
		{
			m_iMaxAdsToBeShown = int.Parse(MainDriver.GetSharedInstance().g_hashMasterValue["prmiumUserAdLimit"].ToString());	
		}

		if(isPremiumUser == false)
		{
			m_iMinLevelForVidApp = int.Parse(MainDriver.GetSharedInstance().g_hashMasterValue["freeUserLevel"].ToString());	
		}
		else
		{
			m_iMinLevelForVidApp = int.Parse(MainDriver.GetSharedInstance().g_hashMasterValue["premiumUserAdLevel"].ToString());	
		}

		// The priority settings are optional; when they are absent the fields keep their current
		// values.
		if(MainDriver.GetSharedInstance().g_hashMasterValue["priorityAdOffset"] != null)
		{
			m_iPriorityAdOffset = int.Parse(MainDriver.GetSharedInstance().g_hashMasterValue["priorityAdOffset"].ToString());
		}

		if(MainDriver.GetSharedInstance().g_hashMasterValue["priorityAdType"] != null)
		{
			m_iPriorityAdType = int.Parse(MainDriver.GetSharedInstance().g_hashMasterValue["priorityAdType"].ToString());
		}
	}

	public void initializeVideoAdSdks()
	{
		string adcolonyAppID = string.Empty;
		string unityAdsZoneId = string.Empty;
		string vungleKey = string.Empty;
		string nativeXAdPlacementStr = string.Empty;
		string nativeXAppID = string.Empty;
		string vungleZoneID = string.Empty;
		string nativeXadLibZoneId = string.Empty;
		string unityAdsAppID = string.Empty;

		string appVersion = MainDriver.GetSharedInstance().GetAppCurrentVersion();

		adcolonyAppID = "YOUR_ADCOLONY_APP_ID";
		vungleZoneID = "YOUR_ADCOLONY_ZONE_ID";
		unityAdsAppID = "YOUR_UNITY_ADS_GAME_ID";
		unityAdsZoneId = "defaultVideoAndPictureZone";
		vungleKey = "YOUR_VUNGLE_APP_ID";
		nativeXadLibZoneId = "YOUR_VUNGLE_ZONE_ID";
		nativeXAppID = "YOUR_NATIVEX_APP_ID";
		nativeXAdPlacementStr = "Video List";

		// Each network is built in its own try block, so a UnityException from one vendor's
		// constructor or Initialize skips only that vendor. The list order is NativeX, AdColony,
		// Vungle, Unity Ads, minus any that failed.
		ads = new List<Ads>();
		Ads temp = null;

		try
		{
			temp = new NativeXHelper(nativeXAppID, nativeXAdPlacementStr);
			if (temp!=null)
			{
				AddHelper (temp);
			}
			temp = null;
		}
		catch (UnityException)
		{
		}

		try
		{
			temp = new AdcolonyHelper(adcolonyAppID, vungleZoneID, appVersion);
			if (temp!=null)
			{
				AddHelper (temp);
			}
			temp = null;
		}
		catch (UnityException)
		{
		}


		try
		{
			temp = new VungleHelper(vungleKey, nativeXadLibZoneId);
			if (temp!=null)
			{
                AddHelper (temp);
			}
			temp = null;
		}
		catch (UnityException)
		{
		}



		// This block also catches AndroidJavaException, and it logs both kinds.
		try
		{
			temp = new UnityAdsHelper(unityAdsAppID, unityAdsZoneId);
			if (temp!=null)
			{
                AddHelper (temp);
			}
			temp = null;
		}
		
		catch (UnityEngine.AndroidJavaException e)
		{
			Debug.Log("ADS: error 2"+ e);
		}
		catch (UnityEngine.UnityException e)
		{
			Debug.Log("ADS: error 1"+ e);
		}

		// Restores the priority network's show count saved by FreeUserShowVideoAccepted, so the
		// priority offset survives restarts and is cleared by the daily reset.
		int priorityAdsShown = 0;
		if(PlayerPrefs.HasKey("priorityAdsShown"))
		{
			priorityAdsShown = PlayerPrefs.GetInt("priorityAdsShown");
		}

		// An out-of-range priority index falls back to the first network, so at least one network
		// must have been added or this indexing throws.
		if(m_iPriorityAdType < ads.Count)
		{
			ads[m_iPriorityAdType].noOfAdsShown = priorityAdsShown;
		}
		else
		{
			ads[0].noOfAdsShown = priorityAdsShown;
		}


		// Reward tables are built last, from the same master config.
		PopulateRewardsDataIntoList();
	}


	/// <summary>
	/// Initialize runs before the wrapper joins the list, so a vendor whose Initialize throws is
	/// never added.
	/// </summary>
	private void AddHelper(Ads curAdVendor) {
		Ads temp = curAdVendor;

		if (temp!=null) {
			temp.Initialize ();
			ads.Add (temp);
		}
	}


	/// <summary>
	/// Tears down every network's SDK hooks, then this controller's own subscriptions.
	/// </summary>
	public void Destroy()
	{
		foreach(Ads curAds in ads)
		{
			curAds.Destroy();
		}
		UnRegisterEvents();
	}


	public void SetValueFromPlayerPref()
	{
		// The day key is today's date as a string; any difference from the stored string counts as
		// a new day.
		string presentDay = System.DateTime.Today.ToString();

		string savedDay = null;

		if (!PlayerPrefs.HasKey("CurrentAdIndex"))
		{
			PlayerPrefs.SetInt("CurrentAdIndex", 0);
		}

		if (!PlayerPrefs.HasKey("SavedDay"))
		{
			PlayerPrefs.SetString("SavedDay", presentDay);
		}
		else
		{
			savedDay = PlayerPrefs.GetString("SavedDay");
			
			// On a new day the three counters are zeroed before the reads below, so the count read
			// next is 0. Example: if the stored day is yesterday's with 4 shown, NoOfAdsShown is
			// reset and noOfAdsShown becomes 0.
			if (presentDay != savedDay)
			{
				ResetPlayerPrefsValues();
				PlayerPrefs.SetString("SavedDay", presentDay);
			}
		}

		if (!PlayerPrefs.HasKey("NoOfAdsShown"))
		{
			PlayerPrefs.SetInt("NoOfAdsShown", 0);
		}
		else
		{
			// When the key was only just created, the in-memory count keeps its current value.
			noOfAdsShown = PlayerPrefs.GetInt("NoOfAdsShown");
		}

		curAdIndex = PlayerPrefs.GetInt("CurrentAdIndex");
		SetRemainingVidCount();
	}

	private void ResetPlayerPrefsValues()
	{
		PlayerPrefs.SetInt("NoOfAdsShown", 0);
		PlayerPrefs.SetInt("CurrentAdIndex", 0);
		PlayerPrefs.SetInt("priorityAdsShown", 0);
	}

	public int GetRemainingVidCount()
	{
		// Clamped at zero: a cap of 5 with 7 shown gives 0, and a cap of 5 with 2 shown gives 3.
		int remainingCount = m_iMaxAdsToBeShown - noOfAdsShown;

		if (remainingCount < 0)
		{
			remainingCount = 0;
		}

		return remainingCount;
	}

	#endregion PUBLIC API'S
	//////////////////////////////////////////////////////////////////////////////////////////


	/////////////////////////////////////////////////////////////////////////////////////////
	#region PRIVATE API'S


	public bool isPremiumUser
	{
		get { return m_bIsPremiumUser; }
		set { m_bIsPremiumUser = value;}
	}


	/// <summary>
	/// Parses comma-separated "type-amount" pairs into parallel tables keyed by slot. Example:
	/// "command-50,power-100" yields amounts [50,100] and types {0: Command, 1: Power}. An entry
	/// without a '-' throws when its amount is read.
	/// </summary>
	public void PopulateRewardsDataIntoList()
	{
		videoAdRewardsList = new List<int>();
		videoAdRewardDetailsDict = new Dictionary<int, ERewardType>();

		string videoAdRewards = MainDriver.GetSharedInstance().g_hashMasterValue["videoAdRewards"].ToString();

		Debug.Log("ADS: <> "+videoAdRewards);

		string[] rewards = videoAdRewards.Split(new char[] {','});

		int i = 0;

		foreach(string reward in rewards)
		{
			string[] rewardDetails = reward.Split(new char[] {'-'});

			int rewardValue = int.Parse(rewardDetails[1]);

			videoAdRewardsList.Add(rewardValue);

			ERewardType rewardType = GetRewardType(rewardDetails[0]);

			videoAdRewardDetailsDict[i] = rewardType;

			i++;
		}

		// Offsets are a plain comma-separated list. GetRewards indexes it with the same slot as
		// the rewards list, so it needs at least as many entries.
		string videoAdRewardOffset = MainDriver.GetSharedInstance().g_hashMasterValue["videoAdRewardOffset"].ToString();
		
		videoAdRewardOffsetList = new List<int>();
		
		string[] videoAdRewardoffsets = videoAdRewardOffset.Split (new char[] {','});

		foreach (string curvideoAdRewardoffset in videoAdRewardoffsets) {

			videoAdRewardOffsetList.Add (int.Parse(curvideoAdRewardoffset));
		}

	}

	/// <summary>
	/// Offline users get a native alert and no popup. Otherwise one EVidStatus is chosen and passed
	/// to the popup.
	/// </summary>
	public void PlayVideoAd()
	{
		if(!Utility.isInternetAvailable())
		{
			UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
			UIController.GetSharedInstance().GetPopupSharedInstance().Init();
			UIController.GetSharedInstance().GetPopupSharedInstance().okNativePopup(Const.NO_NETWORK_ALERT_TITLE, Const.NO_NETWORK_ALERT_MESSAGE, "Ok", string.Empty);
			return;
		}
		
		EVidStatus state = EVidStatus.None;

		// GetInt returns 0 when the key is absent. A premium user's first tap therefore shows the
		// once-in-a-lifetime message and stores 1, and later taps go through the checks below.
		int validUserPerLife = PlayerPrefs.GetInt("premiumUserMessage");
		if (isPremiumUser && validUserPerLife<=0)
		{
			state = EVidStatus.PremiumUser_PlayVideoOnceInLifeTime;

			PlayerPrefs.SetInt("premiumUserMessage",1);
		}
		else if(GetRemainingVidCount() > 0 && adsAvailableFromAdLibs())
		{		
			if(isPremiumUser)
			{
				state = EVidStatus.PremiumUser_ShowClaim;
			}
			else
			{
				state = EVidStatus.FreeUser_PlayVideo;
			}
		}
		else if(GetRemainingVidCount() <= 0)
		{
			state = EVidStatus.VideoLimitCrossed;
		}
		else if (!adsAvailableFromAdLibs()) 
		{
			state = EVidStatus.FreeUser_VideoNotAvailable;

		}
		
		GenerateVidStatusPopup (state); 
	}

	private void VideoNotAvailable()
	{
		GenerateVidStatusPopup(EVidStatus.FreeUser_VideoNotAvailable);
	}

	/// <summary>
	/// Case-insensitive substring match where the first matching test wins, so "command power"
	/// gives Command and "xp" matches anywhere in the name. Unknown names give None, which
	/// GetRewards turns into an all-zero Cost.
	/// </summary>
	private ERewardType GetRewardType(string rewardName)
	{
		if(rewardName.ToLower().Contains("command"))
		{
			return ERewardType.Command;
		}
		else if(rewardName.ToLower().Contains("research"))
		{
			return ERewardType.Research;
		}
		else if(rewardName.ToLower().Contains("power"))
		{
			return ERewardType.Power;
		}
		else if(rewardName.ToLower().Contains("dilithium"))
		{
			return ERewardType.Dilithium;
		}
		else if(rewardName.ToLower().Contains("points") || rewardName.ToLower().Contains("xp"))
		{
			return ERewardType.Xp;
		}

		Debug.Log("there is no such reward");

		return ERewardType.None;
	}

	/// <summary>
	/// Runs when a network reports a completed video, or when a premium claim is accepted, and
	/// grants the current reward.
	/// </summary>
	public void ShowRewardScreen(EAdType adType)
	{
		string videoFromSource = string.Empty;

		switch(adType)
		{
		case EAdType.AdColony:
			videoFromSource = "AdColony";
			break;
		case EAdType.NativeX:
			videoFromSource = "NativeX";
			break;
		case EAdType.UnityAds:
			videoFromSource = "UnityAds";
			break;
		case EAdType.Vungle:
			videoFromSource = "Vungle";
			break;
		default:
			break;
		}

		// Counts the ad and moves the rotation to the next network, saving both at once so a
		// restart keeps them.
		noOfAdsShown++;
		curAdIndex++;

		PlayerPrefs.SetInt("CurrentAdIndex", curAdIndex);
		PlayerPrefs.SetInt("NoOfAdsShown", noOfAdsShown);
		LevelManager levelManage_pRef = LevelManager.SharedInstance();
		levelManage_pRef.PlayCongratulations(curRewardData, null);

		// Analytics runs before the shift below so that it logs the reward just granted.
		pushIAPAnalytics(videoFromSource);

		// The pre-rolled next reward becomes current and the next slot is emptied, so the next
		// popup rolls a fresh reward for noOfAdsShown+1.
		curRewardData = nextRewardData; 
		if(nextRewardData != Cost.zero)
		{
			nextRewardData = Cost.zero;	
		}		

		EventHandler.SharedInstance().TriggerEvent (EventId.EVENT_UPDATE_VID_COUNT, GetRemainingVidCount());
	}

	/// <summary>
	/// Logs the first positive field in the order command, research, power, badges; an Xp-only
	/// reward is sent with an empty type and amount 0. Premium users are logged under a separate
	/// event with the source "None".
	/// </summary>
	private void pushIAPAnalytics(string videoFromSource)
	{
		string rewardType = string.Empty;
		int rewardAmount = 0;
		
		if(curRewardData.command > 0)
		{
			rewardType = "Command";
			rewardAmount = curRewardData.command;
		}
		else if(curRewardData.research > 0)
		{
			rewardType = "Research";
			rewardAmount = curRewardData.research;
		}
		else if(curRewardData.power > 0)
		{
			rewardType = "Power";
			rewardAmount = curRewardData.power;
		}
		else if(curRewardData.badges > 0)
		{
			rewardType = "Dilithium";
			rewardAmount= curRewardData.badges;
		}
		
		Hashtable hashTable = new Hashtable();
		hashTable.Add ("Current_Lavel", HUDdisplay.g_icurrentLevel);
		hashTable.Add ("reward_type", rewardType);
		hashTable.Add ("reward_amount", rewardAmount.ToString());
		hashTable.Add ("username", DownloadContentManager.getInstance().getSKUserID());

		if(isPremiumUser)
		{
			hashTable.Add ("video_from_source", "None");
			Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Premium_VideoAd", hashTable);
		}
		else
		{
			hashTable.Add ("video_from_source", videoFromSource);
			Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Watched_Video", hashTable);
		}
		hashTable.Clear();
	}

	//Pass the state value and get the popup
	private void GenerateVidStatusPopup(EVidStatus vidStatusType = EVidStatus.None)
	{
		m_bVideoAdPopUpActive = true;

		// Rewards are rolled only for states that lead to a reward, and only into empty slots, so
		// a reopened popup shows the same amounts. Example: with 2 ads shown, current uses slot 2
		// and next uses slot 3.
		if (vidStatusType == EVidStatus.FreeUser_PlayVideo ||
		    vidStatusType == EVidStatus.PremiumUser_ShowClaim) 
		{
			if(curRewardData == Cost.zero)
			{
				curRewardData = GetRewards(noOfAdsShown);
			}
			if(nextRewardData == Cost.zero)
			{
				nextRewardData = GetRewards(noOfAdsShown+1);
			}
		}

		string videoStatusPopupName = "UI/Prefabs/PopUps/VideoAdPopup";
		
		GameObject popup = Utility.instantiateGameObjectFormBundle(null, videoStatusPopupName);

		VideoAdPopupBehaviour videoAdPopup = popup.GetComponent<VideoAdPopupBehaviour>();

		videoAdPopup.Initialize(vidStatusType, curRewardData, nextRewardData);

	}

	/// <summary>
	/// Rolls an amount around a slot's base value. Example: with 3 slots, adIndex 4 gives slot 1,
	/// and base 100 with offset 20 gives Random.Next(80, 120), i.e. 80 to 119 since the upper bound
	/// is exclusive. The amount goes into the Cost field matching the slot's type.
	/// </summary>
	private Cost GetRewards(int adIndex)
	{		
		int index = adIndex % videoAdRewardsList.Count;

		Debug.Log("1 >>> "+adIndex);

		int gapForReward = videoAdRewardOffsetList[index];
		
		Debug.Log("1 >>> "+adIndex);

		int upperLimit = 0;
		int lowerLimit = 0;

		upperLimit = videoAdRewardsList[index] + gapForReward;
		lowerLimit = videoAdRewardsList[index] - gapForReward;

		Debug.Log("2 >>> "+adIndex);

		System.Random randomNumber = new System.Random();
		int num = randomNumber.Next(lowerLimit, upperLimit);

		ERewardType eRwdType = videoAdRewardDetailsDict[index];

		Cost cost = new Cost ();

		Debug.Log("3 >>> "+adIndex);

		if(eRwdType == ERewardType.Command)
		{
			cost.command = num;
		}
		else if(eRwdType == ERewardType.Research)
		{
			cost.research = num;
		}
		else if(eRwdType == ERewardType.Power)
		{
			cost.power = num;
		}
		else if(eRwdType == ERewardType.Dilithium)
		{
			cost.badges = num;
		}
		else if(eRwdType == ERewardType.Xp)
		{
			cost.points = num;
		}

		Debug.Log("5 >>> "+adIndex);

		return cost;
	}

	/////////////////////////////////////////////////////////////////////////////////////////
	//Respond for Popups
	private void FreeUserShowVideoAccepted()
	{
		
		// Looks up the priority network so its show count can be checked against the offset.
		Ads requestedAdVendor = null;
		if(m_iPriorityAdType < ads.Count)
		{
			requestedAdVendor = ads[m_iPriorityAdType];
		}
		else
		{
			requestedAdVendor = ads[0];
		}

		int priorityAdsShown = requestedAdVendor.noOfAdsShown;

		// The count is saved before the video plays, so the increment from this play reaches the
		// pref only at the next acceptance.
		PlayerPrefs.SetInt("priorityAdsShown", priorityAdsShown);

		// While the priority network has shown no more than m_iPriorityAdOffset ads, the search
		// starts there. Example: with offset 3, its counts 0 to 3 start there, and later plays
		// follow the normal rotation.
		if(m_iPriorityAdOffset >= priorityAdsShown)
		{
			curAdIndex = m_iPriorityAdType;
		}

		// SelectAd writes the chosen index back into curAdIndex through the out parameter.
		Ads curToPlayVideo = SelectAd(curAdIndex, out curAdIndex);

		PlayVideo(curToPlayVideo);
	}

	private void PlayVideo(Ads adObj)
	{
		// A null here means no network was ready, which leads to the not-available popup.
		if (adObj != null) {
			adObj.PlayVideoAd ();
		} else {
			VideoNotAvailable ();
		}
	}

	/// <summary>
	/// Free users need at least one network reporting a ready ad.
	/// </summary>
	private bool adsAvailableFromAdLibs()
	{
		if(isPremiumUser)
		{
			return true;
		}

		int totalAdNetworks = ads.Count;

		for(int i = 0; i < totalAdNetworks; i++)
		{
			if(ads[i].CanPlayCurrentAd())
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Checks each network once, circularly from reqAdIndex, and returns the first ready one.
	/// Example: with 4 networks and reqAdIndex 2 it checks 2, 3, 0, 1. With none ready it returns
	/// null and reports curAdIndex as the resulting index.
	/// </summary>
	private Ads SelectAd(int reqAdIndex, out int resultingIndex)
	{
		int currAdIndex = reqAdIndex;

		int eligbleAdIndex = -1;

		for(int index = currAdIndex; index < currAdIndex + ads.Count; index++)
		{
			int VideoProviderIndex = index;
			if(index >= ads.Count)
			{
				VideoProviderIndex = index % ads.Count;
			}

			if(ads[VideoProviderIndex].CanPlayCurrentAd())
			{
				eligbleAdIndex = VideoProviderIndex;
				break;
			}
			else
			{
				Debug.Log(ads[VideoProviderIndex].m_eAdType+" can't play");
			}

		}

		if(eligbleAdIndex >= 0 && eligbleAdIndex < ads.Count)
		{
			Ads currentAd = ads[eligbleAdIndex];
			resultingIndex = eligbleAdIndex;
			
			Debug.Log("current ad: "+currentAd.m_eAdType);
			
			return currentAd;
		}
		else
		{
			resultingIndex = curAdIndex;

			return null;
		}
	}

	private void FreeUserShowVideoRejected()
	{
	}


	/// <summary>
	/// The premium claim skips playback and raises the completion event itself with EAdType.None,
	/// so ShowRewardScreen grants the reward with an empty source.
	/// </summary>
	private void PremiumUserClaimAccepted()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_VIDEO_ADS_FULLY_SHOWN, EAdType.None);
	}


	private void PremiumUserClaimRejected()
	{
		
	}

	#endregion PRIVATE API'S
	/////////////////////////////////////////////////////////////////////////////////////////
	
	
	
	
	/////////////////////////////////////////////////////////////////////////////////////////
	#region Event Registration
	
	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIDEO_ADS_FULLY_SHOWN, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_PLAY_VIDEO_ADS, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIDEO_STATUS_POPUP_ACCEPTED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIDEO_STATUS_POPUP_REJECTED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_VIDEO_NOT_AVAILABLE, this);
	}


	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIDEO_ADS_FULLY_SHOWN, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PLAY_VIDEO_ADS, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIDEO_STATUS_POPUP_ACCEPTED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIDEO_STATUS_POPUP_REJECTED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_VIDEO_NOT_AVAILABLE, this);
	}		

	/// <summary>
	/// data is cast per event: EAdType for completion and EVidStatus for popup answers.
	/// </summary>
	public void Event_Handler_Callback (EventId type, object data)
	{
		switch (type)
		{
		case EventId.EVENT_VIDEO_ADS_FULLY_SHOWN:
			Debug.Log("EVENT_VIDEO_ADS_FULLY_SHOWN");
			ShowRewardScreen((EAdType)data);
			break;

		case EventId.EVENT_VIDEO_NOT_AVAILABLE:
			VideoNotAvailable();
			break;

		case EventId.EVENT_VIDEO_STATUS_POPUP_ACCEPTED:
			// Set for every accepted popup; the UI also returns to the main menu whatever the
			// status was.
			LevelManager.SharedInstance().m_bIsFromVideoAds = true;
			if (EVidStatus.PremiumUser_ShowClaim == (EVidStatus)data)
			{
				PremiumUserClaimAccepted();
			}
			else if (EVidStatus.FreeUser_PlayVideo == (EVidStatus)data)
			{
				FreeUserShowVideoAccepted();
				Debug.Log("video accpted");
			}
			UIController.GetSharedInstance().SetState(UIController.EUIState.MainMenu);
			break;
			
		case EventId.EVENT_VIDEO_STATUS_POPUP_REJECTED:	
			if (EVidStatus.PremiumUser_ShowClaim == (EVidStatus)data)
			{
				PremiumUserClaimRejected();
			}
			else if (EVidStatus.FreeUser_PlayVideo == (EVidStatus)data)
			{
				FreeUserShowVideoRejected();
			}
			break;

		case EventId.EVENT_PLAY_VIDEO_ADS:
			PlayVideoAd();
			break;
		}
	}

	#endregion Event Registartion
	/////////////////////////////////////////////////////////////////////////////////////////

}
