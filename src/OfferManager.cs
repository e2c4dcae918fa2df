using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The game server's announcements and special offers, shown over the ship view. Two of these
/// sit under the UI anchor: the text announcement (a title and a message) and the image
/// announcement (a title, a description and the offer's picture). GetOfferListFromServer has
/// SocialConnect fetch the announcements ({SK}/messages/get.json, cached for offline starts),
/// which it hands to RefineOfferList; that keeps the first announcement still running (one
/// without offers, or one with an offer whose dates include today) and its first running offer.
/// MainDriver then shows it once the ship is ready. An offer sells the series pack whose code is
/// the offer's id: Continue opens that pack's screen, Close just closes the announcement.
/// The state is shared, so any of the two components answers for both.
/// </summary>
public class OfferManager : MonoBehaviour
{
	/// <summary>The text announcement object under the UI anchor.</summary>
	public static GameObject m_ptrTextAnnouncement = null;

	/// <summary>The image announcement object under the UI anchor.</summary>
	public static GameObject m_ptrImageAnnouncement = null;

	private const string TEXT_ANNOUNCEMENT_NAME = "TextAnnouncement";
	private const string IMAGE_ANNOUNCEMENT_NAME = "ImageAnnouncement";
	private const string TITLE_LABEL_PATH = "Text_Title";
	private const string MESSAGE_LABEL_PATH = "Text_Message";
	private const string IMAGE_PATH = "Image";
	/// <summary>The alert type of an offer shown as plain text.</summary>
	private const string TEXT_ALERT_TYPE = "text";
	/// <summary>MainDriver's offer id when there is no offer.</summary>
	private const string NO_OFFER_ID = "-1";

	/// <summary>The announcement to show (message, title, id, offers), or null.</summary>
	private static Hashtable m_hashCurrentAnnouncement = null;

	/// <summary>Its running offer (id, offerTitle, alertType, description, ipadImage, ...), or null.</summary>
	private static Hashtable m_hashCurrentOffer = null;

	/// <summary>
	/// Finds the two announcements, hides them and forgets any earlier list.
	/// </summary>
	public void Initialize()
	{
		Transform anchor = UIController.camera_nui.transform.GetChild(0);
		m_ptrTextAnnouncement = anchor.FindChild(TEXT_ANNOUNCEMENT_NAME).gameObject;
		m_ptrImageAnnouncement = anchor.FindChild(IMAGE_ANNOUNCEMENT_NAME).gameObject;
		m_ptrTextAnnouncement.SetActive(false);
		m_ptrImageAnnouncement.SetActive(false);

		m_hashCurrentAnnouncement = null;
		m_hashCurrentOffer = null;
		MainDriver.g_bIsAnnouncementDownloaded = false;
		MainDriver.g_bIsAnnouncementShown = false;
		MainDriver.GetSharedInstance().m_OfferID = NO_OFFER_ID;
	}

	/// <summary>
	/// Asks the game server for the announcements; they come back through RefineOfferList.
	/// </summary>
	public void GetOfferListFromServer()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DOWNLOAD_ANNOUNCEMENT_DATA);
	}

	/// <summary>
	/// Keeps the first running announcement of the server's list and its first running offer.
	/// An offer also becomes MainDriver's current offer, listed on the assignments screen.
	/// </summary>
	public void RefineOfferList(List<Hashtable> announcements)
	{
		m_hashCurrentAnnouncement = null;
		m_hashCurrentOffer = null;
		DateTime today = DateTime.Now;
		foreach (Hashtable announcement in announcements)
		{
			List<Hashtable> offers = announcement["offers"] as List<Hashtable>;
			if (offers == null || offers.Count == 0)
			{
				m_hashCurrentAnnouncement = announcement;
				break;
			}
			foreach (Hashtable offer in offers)
			{
				if (IsRunning(offer, today))
				{
					m_hashCurrentAnnouncement = announcement;
					m_hashCurrentOffer = offer;
					break;
				}
			}
			if (m_hashCurrentAnnouncement != null)
			{
				break;
			}
		}

		MainDriver driver = MainDriver.GetSharedInstance();
		if (m_hashCurrentOffer != null)
		{
			driver.m_OfferID = m_hashCurrentOffer["id"].ToString();
			driver.m_OfferTitle = m_hashCurrentOffer["offerTitle"].ToString();
			driver.m_OfferCode = m_hashCurrentOffer["id"].ToString();
		}
		else
		{
			driver.m_OfferID = NO_OFFER_ID;
		}
		MainDriver.g_bIsAnnouncementDownloaded = m_hashCurrentAnnouncement != null;
		Debug.Log("Announcements: " + announcements.Count + ", shown: " + (m_hashCurrentAnnouncement != null ? m_hashCurrentAnnouncement["id"] : "none"));
	}

	/// <summary>
	/// True when the announcement is shown as text: it has no offer, or its offer is a text alert
	/// or has no picture.
	/// </summary>
	public bool isTextAnnouncemnt()
	{
		if (m_hashCurrentOffer == null)
		{
			return true;
		}
		string alertType = m_hashCurrentOffer["alertType"] as string;
		string image = m_hashCurrentOffer["ipadImage"] as string;
		return string.Equals(alertType, TEXT_ALERT_TYPE, StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(image);
	}

	/// <summary>
	/// Shows the announcement on this object (the text or the image one), once.
	/// </summary>
	public void ShowAnnouncement()
	{
		if (m_hashCurrentAnnouncement == null)
		{
			return;
		}
		MainDriver.g_bIsAnnouncementShown = true;
		gameObject.SetActive(true);

		string title = m_hashCurrentAnnouncement["title"] as string;
		string message = m_hashCurrentAnnouncement["message"] as string;
		if (m_hashCurrentOffer != null)
		{
			title = m_hashCurrentOffer["offerTitle"] as string;
			message = m_hashCurrentOffer["description"] as string;
		}
		transform.FindChild(TITLE_LABEL_PATH).GetComponent<UILabel>().text = title;
		transform.FindChild(MESSAGE_LABEL_PATH).GetComponent<UILabel>().text = message;
		if (gameObject == m_ptrImageAnnouncement && m_hashCurrentOffer != null)
		{
			StartCoroutine(LoadOfferImage(m_hashCurrentOffer["ipadImage"] as string));
		}

		DeviceBackbutton.Instance.m_offerManagerInstance = this;
		UIController.GetSharedInstance().AddDeviceBackbuttondelegate(new EventDelegate(DeviceBackbutton.Instance, "OnClickCloseOnAnnouncement"));
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DISABLE_DRAGANDZOOM);
	}

	/// <summary>
	/// Continue: the offer's pack screen opens; without a pack to sell the announcement just closes.
	/// </summary>
	public void OnContinueClick()
	{
		HideAnnouncements();
		string packCode = m_hashCurrentOffer != null ? m_hashCurrentOffer["id"].ToString() : null;
		if (packCode == null || !IsSeriesPack(packCode))
		{
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_DRAGANDZOOM);
			return;
		}

		MainDriver.GetSharedInstance().m_isFromOffer = true;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_OFFER_PACK_ENTER);
		Hashtable packInfo = new Hashtable();
		packInfo.Add("code", packCode);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SERIES_PACK_INFO, packInfo);
		UIController.GetSharedInstance().SetState(UIController.EUIState.OfferPackScreen);
	}

	/// <summary>
	/// Close: the announcement goes and the ship view is free again.
	/// </summary>
	public void OnCloseClick()
	{
		HideAnnouncements();
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_DRAGANDZOOM);
	}

	/// <summary>
	/// The offer's pack was bought: the offer is over, so it is neither shown nor listed again.
	/// </summary>
	public void OnBuyClick()
	{
		HideAnnouncements();
		m_hashCurrentAnnouncement = null;
		m_hashCurrentOffer = null;
		MainDriver.GetSharedInstance().m_OfferID = NO_OFFER_ID;
	}

	private static void HideAnnouncements()
	{
		if (m_ptrTextAnnouncement != null)
		{
			m_ptrTextAnnouncement.SetActive(false);
		}
		if (m_ptrImageAnnouncement != null)
		{
			m_ptrImageAnnouncement.SetActive(false);
		}
	}

	private IEnumerator LoadOfferImage(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			transform.FindChild(IMAGE_PATH).GetComponent<UITexture>().mainTexture = www.texture;
		}
		else
		{
			Debug.Log("Offer image not loaded: " + www.error);
		}
	}

	/// <summary>
	/// True when today lies within the offer's fromDate and toDate (a toDate without a time of
	/// day counts to the end of that day); a date that is absent or not a date leaves that side
	/// open.
	/// </summary>
	private static bool IsRunning(Hashtable offer, DateTime today)
	{
		DateTime from;
		if (TryParseDate(offer["fromDate"] as string, out from) && today < from)
		{
			return false;
		}
		DateTime to;
		if (TryParseDate(offer["toDate"] as string, out to))
		{
			DateTime end = to.TimeOfDay == TimeSpan.Zero ? to.AddDays(1) : to;
			if (today >= end)
			{
				return false;
			}
		}
		return true;
	}

	private static bool TryParseDate(string text, out DateTime date)
	{
		return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out date);
	}

	/// <summary>
	/// True when the game data sells a series pack with this code.
	/// </summary>
	private static bool IsSeriesPack(string code)
	{
		Hashtable packGroup = MainDriver.g_hashEntityGroups["oc128"] as Hashtable;
		Hashtable packs = packGroup != null ? packGroup["entities"] as Hashtable : null;
		return packs != null && packs.ContainsKey(code);
	}
}
