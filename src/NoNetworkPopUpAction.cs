/*
 * Handles the buttons on the no-network and update popups. Each handler destroys the popup object
 * held by a shared downloader or driver instance, clears the stored reference and the flag that
 * recorded which popup was open, and then quits, opens the store page, or retries the bundle read.
 * All state lives on those shared instances, so these handlers only reset it and act on it.
 */
using UnityEngine;

public class NoNetworkPopUpAction : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	//no nerwork popUp, Game information not available
	public void OnClickNoNetworkGameInfoNotAvailablePopUpYes()
	{
		Debug.Log("NETWORK <========== No Network Quit ==========>");
		// Quit is only requested here; the cleanup lines after it still run in this same call.
		Application.Quit ();
		Destroy (BundleDownloader.GetSharedInstance ().m_ptrPopupdisplay);
		BundleDownloader.GetSharedInstance ().m_ptrPopupdisplay = null;
		BundleDownloader.GetSharedInstance ().m_bIsFromNoNetworkPopUp = false;
	}

	//no nerwork popUp, Game information is available
	public void OnClickNoNetworkGameInfoAvailablePopUpYes()
	{
		Destroy (BundleDownloader.GetSharedInstance ().m_ptrPopupdisplay);
		BundleDownloader.GetSharedInstance ().m_ptrPopupdisplay = null;
		// The game carries on in offline mode, so only the popup and its flag are cleared.
		BundleDownloader.GetSharedInstance ().m_bIsFromNoNetworkOfflineModePopUp = false;
		Debug.Log("NETWORK <========== No Network Offline mode ==========>");
	}

	//when update is available popup yes button
	public void OnClickUpdateAvailablePopUpYes()
	{
		Debug.Log("UPDATE <========== Update Available ==========>");
		Destroy (MainDriver.GetSharedInstance ().m_ptrPopupdisplay);
		BundleDownloader.GetSharedInstance ().m_ptrPopupdisplay = null;
		MainDriver.GetSharedInstance ().m_bIsFromUpdateRequiredPopUp = false;
		// The store page is opened before quitting so the user lands on the update.
		Application.OpenURL(Const.PLAY_STORE_LINK);
		Application.Quit ();
	}

	//when internet lost and can not load bundle- PopUp
	public void OnClickQuit()
	{
		Debug.Log("NETWORK <========== No Network Quit ==========>");
		Application.Quit ();
		Destroy (BundleDownloader.GetSharedInstance ().m_ptrPopupdisplay);
		BundleDownloader.GetSharedInstance ().m_ptrPopupdisplay = null;
		BundleDownloader.GetSharedInstance ().m_bIsFromNoNetworkQuitRetryPopUp = false;
	}

	public void OnClickRetry()
	{
		Debug.Log("NETWORK <========== No Network Retry ==========>");
		Destroy (BundleDownloader.GetSharedInstance ().m_ptrPopupdisplay);
		BundleDownloader.GetSharedInstance ().m_ptrPopupdisplay = null;
		BundleDownloader.GetSharedInstance ().m_bIsFromNoNetworkQuitRetryPopUp = false;
		// The bundle read restarts only if the downloader marked it as pending. The flag is
		// cleared after starting, so a later retry starts it again only if the flag is set again.
		if(BundleDownloader.needtoStarCoRoutineReadBundle)
		{
			BundleDownloader.GetSharedInstance().StartReadBundleCoroutine();
			BundleDownloader.needtoStarCoRoutineReadBundle = false;
		}
	}
}
