using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's screens as the job tests reach them on a started game: a panel of the game UI and
/// the script the scene holds on it, the popup on show and a tap on its buttons, and a start on
/// the ship view of a saved game past the opening mission.
/// </summary>
public static class Screens
{
	static string s_Saved;

	/// <summary>
	/// A start on the ship view of a copy of a saved game past the opening mission
	/// (TestGame.NewSavedGame, made once a run). Returns the copy's folder.
	/// </summary>
	public static string ShipView()
	{
		if (s_Saved == null)
		{
			s_Saved = TestGame.NewSavedGame();
		}
		string copy = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Copy(s_Saved, copy);
		Restart(copy);
		return copy;
	}

	/// <summary>A new start of the game on the saved game in the folder, run to the ship view.</summary>
	public static void Restart(string saved)
	{
		TestGame.Start(saved);
		Assert.True(TestGame.RunUntil(TestGame.LoaderGone, 3000), string.Join("\n", EngineHost.Exceptions));
		// the HUD shown with the ship view starts on the next frame
		Frames();
	}

	/// <summary>A panel under the game UI's anchor.</summary>
	public static GameObject Panel(string name)
	{
		return GameObject.Find("GameUI/Camera/Anchor/" + name);
	}

	/// <summary>The script the scene holds on a panel.</summary>
	public static T Script<T>(string panel) where T : Component
	{
		return Panel(panel).GetComponent<T>();
	}

	/// <summary>The HUD's script, whose handlers its buttons name.</summary>
	public static MainMenuAction Hud()
	{
		return Script<MainMenuAction>("MainMenuPanel");
	}

	/// <summary>Runs a few frames, as between two taps.</summary>
	public static void Frames(int count = 3)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.RunFrame();
		}
	}

	public static UIController.EUIState State()
	{
		return UIController.GetSharedInstance().GetCurrentUIState();
	}

	static GameObject PopupShown()
	{
		return UIController.GetSharedInstance().GetPopupSharedInstance().m_ptrPopupdisplay;
	}

	/// <summary>The title of the popup on show, or null when none is.</summary>
	public static string PopupTitle()
	{
		GameObject popup = PopupShown();
		return popup == null ? null : popup.transform.FindChild("InsufficientFund_Center/lbl_Expansion").GetComponent<UILabel>().text;
	}

	/// <summary>The message of the popup on show.</summary>
	public static string PopupMessage()
	{
		return PopupShown().transform.FindChild("InsufficientFund_Center/lbl_Expansion/lbl_toReachLevel").GetComponent<UILabel>().text;
	}

	/// <summary>A tap on the popup's OK/Yes button ("Btn_Ok") or its No button ("Btn_Empty").</summary>
	public static void TapPopup(string button)
	{
		Tap(PopupShown().transform.FindChild("InsufficientFund_Center/" + button).gameObject);
	}

	/// <summary>A tap on a button: the kit's click message, then a few frames.</summary>
	public static void Tap(GameObject button)
	{
		button.SendMessage("OnClick");
		Frames();
	}

	/// <summary>The text of a label below a panel.</summary>
	public static string Label(string panel, string path)
	{
		return Panel(panel).transform.FindChild(path).GetComponent<UILabel>().text;
	}

	static void Copy(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string file in Directory.GetFiles(from))
		{
			File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
		}
		foreach (string dir in Directory.GetDirectories(from))
		{
			Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
		}
	}
}
