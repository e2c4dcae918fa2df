using System.Linq;
using UnityEngine;
using Xunit;
using static JobPlayer;

/// The asteroid mini game from the ship view of a saved game: started from the HUD, its
/// instructions tapped away, an asteroid shot down, its reward held and pulled into the ship, which
/// adds it to the HUD, and the game left again.
public class MiniGameJobTests
{
	const string HudBottom = "GameUI/Camera/Anchor/MainMenuPanel/Anchor - Bottom/HudBottomPanel/";

	/// An asteroid in view that can still be shot, with no other one over it where the game's ray
	/// stops, or null.
	static Transform AsteroidInView()
	{
		GameObject asteroids = GameObject.Find("Asteroids");
		if (asteroids == null)
		{
			return null;
		}
		return asteroids.transform.Cast<Transform>().FirstOrDefault(t =>
		{
			Vector3 point = Camera.main.WorldToScreenPoint(t.position);
			BoxCollider box = t.GetComponent<BoxCollider>();
			RaycastHit hit;
			return t.name == "o1652" && box != null && box.enabled && point.x > 100 && point.x < Screen.width - 100 &&
				Physics.Raycast(new Vector3(t.position.x, t.position.y, -2000f), Vector3.forward, out hit, 2000) && hit.transform == t;
		});
	}

	static Touch Finger(Vector3 world, TouchPhase phase)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(world);
		Touch touch = new Touch();
		touch.position = new Vector2(point.x, point.y);
		touch.phase = phase;
		touch.tapCount = 1;
		return touch;
	}

	[Fact]
	public void AShotAsteroidsRewardPulledIntoTheShipIsAddedToTheHud()
	{
		string saved = TestGame.StartOnShipView();
		Settle();
		Click(HudBottom + "HudBottomShape_01");
		Assert.Equal(UIController.EUIState.MiniGameMenu, UIController.GetSharedInstance().GetCurrentUIState());
		Assert.True(MiniGameManager.IsRunning());
		Assert.Equal(500f, Camera.main.orthographicSize);
		Assert.True(GameObject.Find("GameUI/Camera/Anchor/MiniGamePanel").activeSelf);
		// a tap takes the instructions away and the asteroids come
		EngineHost.QueueClick(new Vector2(Screen.width / 2, Screen.height / 2));
		Settle();
		Assert.True(AsteroidManager.SharedInstance().IsInitialized());

		// the asteroid (10 command, 10 research, 10 power) is shot as it flies in (one comes at
		// random, at most every 1.5 s)
		Run(() => AsteroidInView() != null, 8000);
		Transform asteroid = AsteroidInView();
		Vector3 hit = Camera.main.WorldToScreenPoint(asteroid.position);
		EngineHost.QueueClick(new Vector2(hit.x, hit.y));
		Run(() => !asteroid.GetComponent<BoxCollider>().enabled, 60);
		Transform rewards = GameObject.Find("MinigameRewards").transform;
		TestGame.RunUntil(() => rewards.childCount == 3, 5);
		Assert.True(rewards.childCount == 3, "rewards " + rewards.childCount + " " + string.Join(",", EngineHost.Exceptions));

		// a finger held on a reward pulls it into the ship
		int command = HUDdisplay.g_iCommand, research = HUDdisplay.g_iResearch, power = HUDdisplay.g_iPower;
		Transform reward = rewards.GetChild(0);
		EngineHost.QueueTouch(Finger(reward.position, TouchPhase.Began));
		Run(() => HUDdisplay.g_iCommand + HUDdisplay.g_iResearch + HUDdisplay.g_iPower == command + research + power + 10, 200);
		EngineHost.QueueTouch(Finger(reward.position, TouchPhase.Ended));
		Settle();
		Assert.Equal(2, rewards.childCount);
		Assert.Empty(EngineHost.Exceptions);

		Click(HudBottom + "HudBottomShape_01b");
		Assert.False(MiniGameManager.IsRunning());
		Assert.Equal(UIController.EUIState.MainMenu, UIController.GetSharedInstance().GetCurrentUIState());
		Assert.Equal(2760f, Camera.main.orthographicSize);
		TestGame.Start(saved);
		Run(TestGame.LoaderGone, 3000);
		Assert.Equal(command + research + power + 10, HUDdisplay.g_iCommand + HUDdisplay.g_iResearch + HUDdisplay.g_iPower);
	}
}
