using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// Jobs K5 (the opening mission's tutorial), K6 (the ship-building tutorial), K7 (the
/// new-challenge tutorial) and K8 (hint loops), from a first start or a saved game's ship view.
public class TutorialJobTests
{
	static string HintText()
	{
		return GameObject.Find("GameUI/Camera/Anchor/HintLoop/Lbl_HintText").GetComponent<UILabel>().text;
	}

	/// The hint's animation ends: the clip's end event, which the animation sends as it finishes.
	static void HintAnimationEnds()
	{
		GameObject.Find("GameUI/Camera/Anchor/HintLoop").GetComponent<HintLoopBehaviour>().OnAnimationDone();
		TestGame.RunUntil(() => false, 3);
	}

	/// The hint loop's wait after the ship shows (ten seconds of the clock) comes to its end.
	static void StartDelayPasses(HintLoopManager hints)
	{
		((Timer)typeof(HintLoopManager).GetField("m_startTimer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(hints)).SetRemainingTimetoCurrent();
		TestGame.RunUntil(() => false, 2);
	}

	/// The texts of the hints shown one after another until none is left to show.
	static List<string> HintsShown(HintLoopManager hints)
	{
		List<string> shown = new List<string>();
		while (hints.m_bIsHintLoopRunning)
		{
			shown.Add(HintText());
			// one at a time: the hint stays while its animation runs
			TestGame.RunUntil(() => false, 5);
			Assert.Equal(shown[shown.Count - 1], HintText());
			HintAnimationEnds();
		}
		return shown;
	}

	[Fact]
	public void HintsWaitForTheStartDelayThenShowOneAtATimeOfficerTrainingFirst()
	{
		MenuJobTests.ShipView();
		HintLoopManager hints = HintLoopManager.GetSharedInstance();
		hints.ShowHintType(EHintLoopType.SICK_CREW);
		hints.ShowHintType(EHintLoopType.UPGRADE_ROOMS);
		hints.ShowHintType(EHintLoopType.SICK_CREW);
		hints.ShowHintType(EHintLoopType.TRAIN_OFFICER);
		hints.RemoveHintType(EHintLoopType.UPGRADE_ROOMS);
		TestGame.RunUntil(() => false, 5);
		Assert.False(hints.m_bIsHintLoopRunning);

		StartDelayPasses(hints);
		List<string> shown = HintsShown(hints);
		Assert.Equal("Hint: TrainOfficer.", shown[0]);
		Assert.Single(shown, "Hint: SickCrew.");
		Assert.DoesNotContain("Hint: UpgradeRooms.", shown);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void HintsWaitOffTheShipViewAndANewAssignmentHintWithNoneFreeIsDropped()
	{
		MenuJobTests.ShipView();
		HintLoopManager hints = HintLoopManager.GetSharedInstance();
		StartDelayPasses(hints);
		HintsShown(hints);

		// in the menu the hint waits
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENU_CLICK);
		hints.ShowHintType(EHintLoopType.IDLE_OFFICER);
		TestGame.RunUntil(() => false, 5);
		Assert.False(hints.m_bIsHintLoopRunning);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_MAINMENU);
		TestGame.RunUntil(() => false, 2);
		Assert.Equal(new[] { "Hint: IdleOfficer." }, HintsShown(hints));

		// every assignment taken: nothing new to point at
		AssignmentManager.GetSharedInstance().m_pszAcceptedAssignments.AddRange(UIController.GetSharedInstance().m_pszAssignmentsData.Select(a => a.code));
		hints.ShowHintType(EHintLoopType.NEW_ASSIGNMENT);
		TestGame.RunUntil(() => false, 5);
		Assert.False(hints.m_bIsHintLoopRunning);
		Assert.Empty(EngineHost.Exceptions);
	}
}
