using System;
using System.Collections;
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

	/// A moment of play at 30 frames a second of real time, as between a player's touches. Each
	/// frame lasts in the game the real time since the one before, as an engine's frame does, so
	/// what the game times by frames keeps pace with its timers however fast the machine runs.
	public static void Settle()
	{
		float step = EngineHost.FrameStep;
		DateTime last = DateTime.Now;
		for (int i = 0; i < 6; i++)
		{
			Thread.Sleep(33);
			EngineHost.FrameStep = (float)(DateTime.Now - last).TotalSeconds;
			last = DateTime.Now;
			EngineHost.RunFrame();
		}
		EngineHost.FrameStep = step;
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
		TestGame.ReleasePassedOverCaptains();
		OpenStarMap();
		return saved;
	}

	public static ExplorationMapMenuAction StarSystem(string name)
	{
		return GameObject.Find(Grid.TrimEnd('/')).GetComponentsInChildren<ExplorationMapMenuAction>(true).First(m => m.name == "System: " + name);
	}

	/// Probes Tau Ceti from the open star map as the player does (engage, speed up with dilithium,
	/// accept), making it ready for its missions; returns it.
	public static ExplorationMapMenuAction ProbeTauCeti()
	{
		return ProbeSystem("Tau Ceti");
	}

	/// Probes a system of an open sector as ProbeTauCeti does; returns it.
	public static ExplorationMapMenuAction ProbeSystem(string name)
	{
		ExplorationMapMenuAction tau = StarSystem(name);
		Click(tau.gameObject);
		Click(Bottom + "PannelUnexplored/BottomPannel_04");
		Click(tau.gameObject);
		Click(Bottom + "PannelProbing/BottomPannel_04");
		Click(Popup(), "InsufficientFund_Center/Btn_Ok");
		Tap(Existing("GameUI/Camera/Anchor/ExplorationSuccess/Anchor - Right/btn_Accept"));
		Assert.Equal(ESystemStatus.MISSION_READY, tau.GetSystemStatus());
		return tau;
	}

	/// The red alert of a probed Tau Ceti, after the system's episode (raised as the episode raises
	/// its end): the alert's briefing engaged and its challenge's opening story tapped through to
	/// the start overlay. Returns the challenge.
	public static STChallenge EngageTauCetiRedAlert()
	{
		StartWithSectorTwoExplored();
		ExplorationMapMenuAction tau = ProbeTauCeti();
		Hashtable episodeDone = new Hashtable();
		episodeDone["Episode"] = tau.GetCurrentTask();
		episodeDone["Success"] = true;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_EPISODE_COMPLETED, episodeDone);
		Settle();
		Click(tau.gameObject);
		Assert.True(TestGame.Shows("Boarders on deck 5!"));
		Tap(Existing("GameUI/Camera/Anchor/RedAlert/Rightpannel/btn_Engage"));
		STChallenge challenge = ChallengeControl.SharedInstance().GetCurrentChallenge();
		TapThrough(() => challenge.GetState() == EChallengeState.IDLE, 40);
		return challenge;
	}

	/// Taps the middle of the screen, a moment apart, until the condition holds (a story scene
	/// moves on with each tap).
	public static void TapThrough(Func<bool> condition, int maxTaps)
	{
		for (int i = 0; i < maxTaps && !condition(); i++)
		{
			EngineHost.QueueClick(new Vector2(Screen.width / 2, Screen.height / 2));
			Settle();
		}
		Assert.True(condition(), string.Join("\n", EngineHost.Exceptions));
	}

	/// The combat challenge's screen.
	public static ChallengeUI2014 CombatScreen()
	{
		return UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_0.GetComponent<ChallengeUI2014>();
	}

	/// Plays a character combat as a player does: taps the icons that come and, once an attack's
	/// icons are held, the first enemy standing, until it ends or the seconds run out.
	public static void PlayCharacterCombat(STChallenge challenge, double seconds)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (DateTime.Now < end && challenge.GetState() == EChallengeState.IN_CHALLENGE)
		{
			// once it is decided the player watches its result
			if (challenge.m_ChallengeOver)
			{
				Settle();
				continue;
			}
			GameObject cubes = Existing("ChallengeCubes");
			GameObject target = cubes != null && cubes.transform.childCount > 0 ? cubes.transform.GetChild(0).gameObject : null;
			if (challenge.GetCubeManager() != null && challenge.GetCubeManager().GetAttackCubesCount() >= STChallenge.CUBES_PER_ACTION)
			{
				target = challenge.GetAllEnemiesList()[challenge.GetAllEnemiesHealthList().FindIndex(health => health > 0)].GetAvatarGameObject();
			}
			if (target != null)
			{
				Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
				EngineHost.QueueClick(new Vector2(point.x, point.y));
			}
			Settle();
		}
	}

	/// The energy challenge's screen (its training variant in a training).
	public static ChallengeUI EnergyScreen()
	{
		UIController ui = UIController.GetSharedInstance();
		return (MainDriver.GetSharedInstance().m_bIsTrainingChallenge ? ui.m_ptrChallengeMenu_1_4_3 : ui.m_ptrChallengeMenu_1_4_0).GetComponent<ChallengeUI>();
	}

	/// Plays an energy challenge as a player does: taps the icons that come and spends them on
	/// progress (as many as the scenario asks a step), buying icons with dilithium when asked and
	/// none are on show, until it ends or the seconds run out.
	public static void PlayEnergyChallenge(STChallenge challenge, double seconds, bool buyIcons = false)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		int progressIcons = ((Scenarios_1_4_1)challenge.GetScenario()).progressIcons;
		while (DateTime.Now < end && challenge.GetState() == EChallengeState.IN_CHALLENGE)
		{
			// once it is decided the player watches its result
			if (challenge.m_ChallengeOver)
			{
				Settle();
				continue;
			}
			GameObject cubes = GameObject.Find("ChallengeCubes");
			if (cubes != null && cubes.transform.childCount > 0)
			{
				Vector3 cube = Camera.main.WorldToScreenPoint(cubes.transform.GetChild(0).position);
				EngineHost.QueueClick(new Vector2(cube.x, cube.y));
				// a quick player's next tap
				TestGame.RunUntil(() => false, 2);
				continue;
			}
			if (challenge.GetCubeManager() != null && challenge.GetCubeManager().GetNeutralCubesCount() >= progressIcons)
			{
				// the bar fills and the banner shows in the game's own time
				EnergyScreen().AttackButton();
			}
			else if (buyIcons && HUDdisplay.g_iDilithium >= 2)
			{
				EnergyScreen().DilithiumButton();
			}
			Settle();
		}
	}
}
