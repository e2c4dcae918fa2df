using UnityEngine;
using Xunit;

/// The no-network popup of the loader screen (BundleDownloader.okNativeNoInternetPopup, carried by
/// the UI kit): its labels read the title and message given, and a click on its OK button reaches
/// NoNetworkPopUpAction, which quits the game when it cannot run, or closes the popup and lets a
/// saved game go on offline.
public class PopupTests
{
	static GameObject ShownPopup()
	{
		Assert.True(TestGame.RunUntil(() => BundleDownloader.GetSharedInstance().m_ptrPopupdisplay != null, 600), string.Join("\n", EngineHost.Exceptions));
		return BundleDownloader.GetSharedInstance().m_ptrPopupdisplay;
	}

	static string Label(GameObject popup, string path)
	{
		return popup.transform.FindChild("InsufficientFund_Center/" + path).GetComponent<UILabel>().text;
	}

	/// A click as the kit delivers it: the OnClick message sent to the button's object.
	static void ClickOk(GameObject popup)
	{
		popup.transform.FindChild("InsufficientFund_Center/Btn_Ok").gameObject.SendMessage("OnClick");
	}

	[Fact]
	public void WithoutNetworkOrSavedGameThePopupSaysTheGameWillQuitAndItsOkQuits()
	{
		TestGame.ServerUp(false);
		try
		{
			TestGame.Start();
			GameObject popup = ShownPopup();
			Assert.Equal("No Network Connectivity", Label(popup, "lbl_Expansion"));
			Assert.Equal("Your device needs to be connected to the internet to download required assets. The game will quit. Please try relaunching with internet connectivity.", Label(popup, "lbl_Expansion/lbl_toReachLevel"));
			Assert.Equal("Ok", Label(popup, "Btn_Ok/lbl_OK"));
			Assert.Equal(string.Empty, Label(popup, "Btn_Empty/lbl_OK"));

			ClickOk(popup);
			Assert.True(EngineHost.QuitRequested);
			Assert.False(BundleDownloader.GetSharedInstance().m_bIsFromNoNetworkPopUp);
			EngineHost.RunFrame();
			Assert.True(popup == null);
			Assert.Empty(EngineHost.Exceptions);
		}
		finally
		{
			TestGame.ServerUp(true);
		}
	}

	[Fact]
	public void WithoutNetworkASavedGameIsHeldByThePopupTillItsOkThenGoesOnOffline()
	{
		string saved = TestGame.NewSavedGame();
		// the first run keeps every bundle, so a later start needs none from the server
		Assert.True(TestGame.RunUntil(() => BundleDownloader.GetSharedInstance().bIsDownloadComplete, 3000));
		TestGame.ServerUp(false);
		try
		{
			TestGame.Start(saved);
			GameObject popup = ShownPopup();
			Assert.Equal("No Network Connectivity", Label(popup, "lbl_Expansion"));
			Assert.Equal("No Internet connection. The game will launch in offline mode.", Label(popup, "lbl_Expansion/lbl_toReachLevel"));
			TestGame.RunUntil(() => false, 100);
			Assert.False(TestGame.LoaderGone());

			ClickOk(popup);
			Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000), string.Join("\n", EngineHost.Exceptions));
			Assert.True(popup == null);
			Assert.False(EngineHost.QuitRequested);
			Assert.True(TestGame.Shows("4321"));
			Assert.Empty(EngineHost.Exceptions);
		}
		finally
		{
			TestGame.ServerUp(true);
		}
	}
}
