using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The screenshot gallery (the Gallery panel). SocialConnect places a small and a large picture of
/// each saved screenshot ("SavedScreen&lt;id&gt;") under the panel's thumbnail grid and full-size strip
/// and reports it with EVENT_ADD_GALLERY_IMAGE; this keeps the list of them in the order added.
/// The grid view shows the thumbnails, the full view the tapped picture, centred, with its
/// delete and share buttons. Deleting removes both pictures, closes the gap and has SocialConnect
/// delete the file; sharing hands the picture to SocialConnect's Facebook or Twitter share.
/// </summary>
public class GalleryScreenAction : MonoBehaviour, IEventListener
{
	/// <summary>
	/// The screen to go back to when the gallery closes: the one a screenshot was taken from, or
	/// the menu when the gallery was opened from there.
	/// </summary>
	public static UIController.EUIState prevUiState = UIController.EUIState.Menu;

	private const string SMALL_IMAGES_PATH = "CenterAnchor/DraggablePanel";
	private const string LARGE_IMAGES_VIEW_PATH = "CenterAnchor/DraggablePanel_Horizontal";
	private const string LARGE_IMAGES_PATH = "CenterAnchor/DraggablePanel_Horizontal/GridView";
	private const string TITLE_LABEL_PATH = "TopAnchor/Text_Title";
	private const string DELETE_BUTTON_PATH = "BottomAnchor/BottomPanel02";

	/// <summary>Distance between two pictures of the full-size strip, as SocialConnect lays them out.</summary>
	private const float LARGE_IMAGE_SPACING = 1500.0f;

	private static GalleryScreenAction m_ptrIInstance = null;

	private List<string> m_pszScreenShotList = new List<string>();
	private Transform m_ptrSmallImages;
	private GameObject m_ptrLargeImagesView;
	private Transform m_ptrLargeImages;
	private bool m_bIsInitialized = false;

	/// <summary>
	/// Finds the panel's parts and starts listening; SocialConnect calls it before loading the
	/// saved screenshots. A second call (a new game scene) starts an empty list again.
	/// </summary>
	public void Initialize()
	{
		m_ptrIInstance = this;
		m_ptrSmallImages = transform.FindChild(SMALL_IMAGES_PATH);
		m_ptrLargeImagesView = transform.FindChild(LARGE_IMAGES_VIEW_PATH).gameObject;
		m_ptrLargeImages = transform.FindChild(LARGE_IMAGES_PATH);
		m_pszScreenShotList.Clear();
		if (!m_bIsInitialized)
		{
			m_bIsInitialized = true;
			RegisterEvents();
		}
	}

	void OnDestroy()
	{
		if (m_bIsInitialized)
		{
			UnRegisterEvents();
		}
		if (m_ptrIInstance == this)
		{
			m_ptrIInstance = null;
		}
	}

	/// <summary>
	/// The names of the screenshots in the gallery ("SavedScreen&lt;id&gt;"), oldest first.
	/// </summary>
	public List<string> GetScreenShotList()
	{
		return m_pszScreenShotList;
	}

	/// <summary>
	/// The picture of a screenshot: size "small" (the thumbnail) or "large" (the full view).
	/// </summary>
	public Transform GetScreenshot(string imageName, string size)
	{
		Transform parent = size == "large" ? m_ptrLargeImages : m_ptrSmallImages;
		return parent.FindChild(imageName);
	}

	/// <summary>
	/// The name of the screenshot last tapped ("SavedScreen&lt;id&gt;"), its file name without ".png".
	/// </summary>
	public static string GetCurrentImageName()
	{
		return "SavedScreen" + SocialConnect.m_currentImageId;
	}

	/// <summary>
	/// Shows the full view of the tapped screenshot (isEnable true) or the thumbnail grid, with the
	/// title given ("GALLERY", or "id/count" over a picture).
	/// </summary>
	public static void ShowPanel(bool isEnable, string title)
	{
		if (m_ptrIInstance == null)
		{
			return;
		}
		m_ptrIInstance.m_ptrSmallImages.gameObject.SetActive(!isEnable);
		m_ptrIInstance.m_ptrLargeImagesView.SetActive(isEnable);
		m_ptrIInstance.transform.FindChild(TITLE_LABEL_PATH).GetComponent<UILabel>().text = title;
		m_ptrIInstance.transform.FindChild(DELETE_BUTTON_PATH).gameObject.SetActive(isEnable);
		if (isEnable)
		{
			m_ptrIInstance.CenterOnCurrentImage();
		}
	}

	/// <summary>
	/// Back from the thumbnail grid: the gallery closes to the screen it was opened from.
	/// </summary>
	public void OnClickBack()
	{
		SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
		Hashtable data = new Hashtable();
		data.Add("state", prevUiState);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SET_UI_PREVIOUSSTATE, data);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENABLE_TOUCH);
		prevUiState = UIController.EUIState.Menu;
	}

	/// <summary>
	/// Back from a full-size picture to the thumbnail grid.
	/// </summary>
	public void OnClickFullImageBack()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_GALLERY_CLICK);
	}

	/// <summary>
	/// Asks whether to delete the picture shown; Yes deletes it.
	/// </summary>
	public void OnClickDelete()
	{
		PopUp popUp = UIController.GetSharedInstance().GetPopupSharedInstance();
		popUp.m_ptrGameObject = UIController.GetSharedInstance().ptrUIGameObject;
		popUp.Init();
		popUp.LaunchScreenShotDeletionConfirmation();
	}

	/// <summary>
	/// Shares the picture shown on Facebook.
	/// </summary>
	public void OnClickFacebook()
	{
		Hashtable data = new Hashtable();
		data.Add("imageId", SocialConnect.m_currentImageId);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FB_POST_IMAGE, data);
	}

	/// <summary>
	/// Shares the picture shown on Twitter.
	/// </summary>
	public void OnClickTwitter()
	{
		Hashtable data = new Hashtable();
		data.Add("imageId", SocialConnect.m_currentImageId);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TWITTER_POST_IMAGE, data);
	}

	/// <summary>
	/// Moves the full-size strip so the tapped picture is in the middle.
	/// </summary>
	private void CenterOnCurrentImage()
	{
		int index = m_pszScreenShotList.IndexOf(GetCurrentImageName());
		if (index < 0)
		{
			return;
		}
		Vector3 position = m_ptrLargeImages.localPosition;
		position.x = -index * LARGE_IMAGE_SPACING;
		m_ptrLargeImages.localPosition = position;
	}

	/// <summary>
	/// Removes the picture shown from the gallery and its file, and lays the rest out again.
	/// </summary>
	private void DeleteCurrentImage()
	{
		string imageName = GetCurrentImageName();
		if (!m_pszScreenShotList.Contains(imageName))
		{
			return;
		}
		RemovePicture(m_ptrSmallImages.FindChild(imageName));
		RemovePicture(m_ptrLargeImages.FindChild(imageName));
		m_pszScreenShotList.Remove(imageName);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DELETE_GALLERY_IMAGE, SocialConnect.m_currentImageId);
		LayOutImages();
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_GALLERY_CLICK);
	}

	private static void RemovePicture(Transform picture)
	{
		if (picture != null)
		{
			// Unparented at once, so the layout below no longer sees it.
			picture.parent = null;
			Destroy(picture.gameObject);
		}
	}

	/// <summary>
	/// Places the pictures as SocialConnect does: thumbnails four to a row, 350 apart, rows 200
	/// apart from (-500, 250); full-size pictures side by side, 1500 apart.
	/// </summary>
	private void LayOutImages()
	{
		for (int i = 0; i < m_pszScreenShotList.Count; i++)
		{
			Transform small = m_ptrSmallImages.FindChild(m_pszScreenShotList[i]);
			if (small != null)
			{
				small.localPosition = new Vector3(-500.0f + 350.0f * (i % 4), 250.0f - 200.0f * (i / 4), small.localPosition.z);
			}
			Transform large = m_ptrLargeImages.FindChild(m_pszScreenShotList[i]);
			if (large != null)
			{
				large.localPosition = new Vector3(i * LARGE_IMAGE_SPACING, 0, large.localPosition.z);
			}
		}
	}

	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ADD_GALLERY_IMAGE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SCREENSHOT_CLICKED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SCREENSHOT_DELETE_YES, this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ADD_GALLERY_IMAGE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SCREENSHOT_CLICKED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SCREENSHOT_DELETE_YES, this);
	}

	public void Event_Handler_Callback(EventId type, object data)
	{
		switch (type)
		{
		case EventId.EVENT_ADD_GALLERY_IMAGE:
			{
				string imageName = "SavedScreen" + (int)data;
				if (!m_pszScreenShotList.Contains(imageName))
				{
					m_pszScreenShotList.Add(imageName);
				}
				break;
			}
		case EventId.EVENT_SCREENSHOT_CLICKED:
			CenterOnCurrentImage();
			break;
		case EventId.EVENT_SCREENSHOT_DELETE_YES:
			DeleteCurrentImage();
			break;
		}
	}
}
