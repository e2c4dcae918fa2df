using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// How the player drives the game in the job tests: taps, button clicks, each followed by a moment
/// of real time as before a player's next touch (the game's timers count real time), and lookups
/// of what the game shows.
public static class JobPlayer
{
	public const string AssignmentPopup = "GameUI/Camera/Anchor/PopUpPanel/Anchor - Center/AssignmentInitiatePopup(Clone)";

	public static void Run(Func<bool> condition, int maxFrames)
	{
		Assert.True(TestGame.RunUntil(condition, maxFrames), string.Join("\n", EngineHost.Exceptions));
	}

	/// Runs frames until the condition holds, for at most the given seconds of real time: the
	/// game's timers count real time.
	public static void Wait(Func<bool> condition, double seconds)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!TestGame.RunUntil(condition, 1) && DateTime.Now < end)
		{
		}
		Assert.True(condition(), string.Join("\n", EngineHost.Exceptions));
	}

	/// A moment of play at 30 frames a second of real time, as between a player's touches.
	public static void Settle()
	{
		for (int i = 0; i < 6; i++)
		{
			Thread.Sleep(33);
			EngineHost.RunFrame();
		}
	}

	/// A tap on the screen point where a UI object is.
	public static void Tap(GameObject target)
	{
		Vector3 point = UIController.camera_nui.WorldToScreenPoint(target.transform.position);
		EngineHost.QueueClick(new Vector2(point.x, point.y));
		Settle();
	}

	/// A click on the button at a path, as the kit delivers it.
	public static void Click(string path)
	{
		Click(GameObject.Find(path));
	}

	/// A click on the button at a path below an object.
	public static void Click(GameObject root, string path)
	{
		Click(root.transform.FindChild(path).gameObject);
	}

	/// A click on a button.
	public static void Click(GameObject button)
	{
		button.SendMessage("OnClick");
		Settle();
	}

	/// The object at a path from the scene's root, or null: the lookup makes no placeholder.
	public static GameObject Existing(string path)
	{
		string[] names = path.Split('/');
		GameObject found = UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(go => go.name == names[0] && go.transform.parent == null);
		for (int i = 1; i < names.Length && found != null; i++)
		{
			Transform child = null;
			foreach (Transform t in found.transform)
			{
				if (t.name == names[i])
				{
					child = t;
				}
			}
			found = child != null ? child.gameObject : null;
		}
		return found;
	}

	/// The popup the game showed last (the last child of the popups' panel), or null.
	public static GameObject Popup()
	{
		Transform center = Existing("GameUI/Camera/Anchor/PopUpPanel/Anchor - Center").transform;
		return center.childCount > 0 ? center.GetChild(center.childCount - 1).gameObject : null;
	}

	/// The popup of that name the game shows (a child of the popups' panel), or null.
	public static GameObject Popup(string name)
	{
		return Existing("GameUI/Camera/Anchor/PopUpPanel/Anchor - Center/" + name);
	}

	public const string Grid = "GameUI/Camera/Anchor/ExplorationMapPanel/Anchor - BottomLeft/DraggablePanel/GridView/";
	public const string Bottom = "GameUI/Camera/Anchor/MainMenuPanel/Anchor - Bottom/";

	/// Opens the star map as the HUD's exploration button does.
	public static void OpenStarMap()
	{
		UIController.GetSharedInstance().m_ptrMainMenu.GetComponent<MainMenuAction>().OnClickExplorationMap();
		Settle();
	}

	/// A saved game (TestGame.NewSavedGame) whose second sector is explored, changed further by
	/// the caller, started up to the ship view with the star map open.
	public static string StartWithSectorTwoExplored(Action change = null)
	{
		string saved = TestGame.NewSavedGame();
		SessionManager.SharedInstance().SaveExplorationSectorStatus(ExplorationInfo.ExplorationInfoCollection[1], "statusExplored");
		if (change != null)
		{
			change();
		}
		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		OpenStarMap();
		return saved;
	}

	public static ExplorationMapMenuAction StarSystem(string name)
	{
		return GameObject.Find(Grid + "Trexelian Sector 002/" + name).GetComponent<ExplorationMapMenuAction>();
	}
}
