using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does the engine's part at launch: makes the objects of the loader scene that run by themselves,
/// makes the game scene's when the game loads it, and runs frames. Nothing of the game's own logic is
/// here; the scenes themselves are absent, so every other lookup gives the engine's placeholder.
/// </summary>
public static class GameStart
{
	/// <summary>
	/// Begins a fresh run of the game: a clean engine, then the loader scene.
	/// </summary>
	public static void Boot()
	{
		EngineHost.Reset();
		EngineHost.LevelLoaded += OnLevelLoaded;
		CreateLoaderScene();
	}

	/// <summary>
	/// Brings up the game server's stand-in on a free port of this machine and points the program's
	/// web requests at it through the standard proxy setting. Returns the server.
	/// </summary>
	public static GameServer StartServer(string postsRoot)
	{
		GameServer server = new GameServer(Path.Combine("stubs", "server", "files"), postsRoot, Path.Combine("Assets", "Bundles"));
		int port = server.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		return server;
	}

	/// <summary>
	/// Runs frames until the player quits or the count is reached (0: no limit). Returns the frames run.
	/// </summary>
	public static int Run(int frames)
	{
		int n = 0;
		while (!EngineHost.QuitRequested && (frames <= 0 || n < frames))
		{
			EngineHost.RunFrame();
			// a frame takes a moment of real time, so the game's worker threads keep up with it
			Thread.Sleep(1);
			n++;
		}
		return n;
	}

	static void CreateLoaderScene()
	{
		GameObject driver = GameObject.Find("MainDriver");
		// the driver's two room atlases, prefabs the scene names
		driver.GetComponent<MainDriver>().roomAtlases = new UIAtlas[] { Resources.Load<GameObject>("UI/Atlases/RoomsAtlas1").GetComponent<UIAtlas>(), Resources.Load<GameObject>("UI/Atlases/RoomsAtlas2").GetComponent<UIAtlas>() };
		driver.GetComponent<BundleDownloader>();
		driver.GetComponent<SocialConnect>();
		driver.GetComponent<MediaPlayerBehavior>();
		driver.GetComponent<AsynchrounousLoader>();
		GameObject.Find("NativeXHandler").GetComponent<NativeXHandler>();
		GameObject.Find("Root/Camera/Panel").GetComponent<NoNetworkPopUpAction>();
		GameObject.Find("Billing").GetComponent<IAPEvents_Callbacks>();
		GameObject.Find("VideoAds").GetComponent<VideoAdsHandler>();
		GameObject.Find("GameConstants").GetComponent<GameConstants>();
	}

	static void OnLevelLoaded(int index, string name)
	{
		if (index == (int)SceneID.SCENE_GAME)
		{
			CreateGameScene();
		}
	}

	static void CreateGameScene()
	{
		// the billing listener answers the store's replies to the purchases made in this scene
		GameObject.Find("Billing").GetComponent<IAPEvents_Callbacks>();
		GameObject camera = GameObject.Find("Main Camera");
		camera.tag = "MainCamera";
		// the ship lies at z 100 and the game puts the camera at z -1000: the scene's far plane reaches it
		camera.GetComponent<Camera>().farClipPlane = 2000f;
		camera.GetComponent<ViewDrag>();
		camera.GetComponent<Zoom>();

		// the UI root scales its pixels into the UI camera's view of height 2, as the kit's root does
		GameObject.Find("GameUI").transform.localScale = Vector3.one * (2f / Screen.height);
		GameObject.Find("GameUI/Camera").GetComponent<Camera>().orthographicSize = 1f;

		// panels the scene holds hidden until the game shows them
		foreach (string panel in HiddenPanels)
		{
			Hidden("GameUI/Camera/Anchor/" + panel);
		}
		// the scripts the scene's panels carry, which nothing else adds
		Script<MainMenuAction>("MainMenuPanel");
		Script<MenuButtonAction>("MenuScreen");
		Script<MenuSettingsButtonAction>("MenuSettings");
		Script<MenuSocialScreen>("MenuSocial");
		Script<CreditsButtonAction>("CreditsPanel");
		Script<ContactUsButtonAction>("ContactUsPanel");
		Script<SendMessageActions>("SendMessagePanel");
		Script<NotificationsAction>("NotificationsPanel");
		Script<AchievementsMenuAction>("Achievements");
		Script<AssignmentsMenuAction>("AssignmentsScreen");
		Script<CommandMenuAction>("CommandPanel");
		Script<ResearchScreenMenuAction>("ResearchPanel");
		Script<PowerPurchaseMenuAction>("PowerPanel");
		Script<DilithiumPurchaseMenuAction>("DilithiumPurchasePanel");
		Script<StoreMenuAction>("StorePanel");
		Script<DeviceBackbutton>("DeviceBackButton");
		Script<NoOfficersMenuActions>("NoOfficersPanel");
		Script<VIPOfficersMenuAction>("VIPOfficersScreen");
		Script<AwayMissionCharacterSelect>("AwayMissionCharacterSelectionScreen");
		Script<CheatChallengesClickAction>("CheatChallenges");
		Script<DeconstructionScreenMenuAction>("DeconstructionScreenInfo");
		Script<NextGenerationScreenMenuAction>("NextGenerationPackScreen");
		Script<NextGenerationInfoMenuAction>("NextGenerationInfoScreen");
		Script<OriginalSeriesInfoAction>("OriginalSeriesInfoScreen");
		Script<ShipScreenMenuAction>("ShipsScreen");
		Script<ShipSeriesScreen>("ShipsSeriesScreen");
		Script<UniformsScreenAction>("SpecialUniformScreen");
		Script<RateTheAppButtonAction>("RateTheApp");
		Script<GalleryScreenAction>("Gallery");
		Script<OfficersMenuAction>("OfficerClickPanel");
		Script<PopUpAction>("PopUpPanel");
		Script<OfficerScrollMenuAction>("TrainOfficers");
		Script<OfficerTrainingMenuAction>("CharacterTrainScreen");
		Script<HintLoopBehaviour>("HintLoop");
		Script<HolodeckMenuAction>("HolodeckRoomScreen");
		Script<DailyBonusAction>("DailyBonus");
		Script<AchievementBehaviour>("AchievementPanel");
		// the events at the end of the scene's clips: the HUD's display-mode clips, the achievement
		// panel's and the hint loop's (its Show state's clip)
		Animation hud = GameObject.Find("GameUI/Camera/Anchor/MainMenuPanel").GetComponent<Animation>();
		foreach (string clip in new string[] { "LCARS_ON", "LCARS_OFF", "LCARS_ON_Video", "LCARS_OFF_Video" })
		{
			AtEnd(hud.GetClip(clip), "SetLCARFlag");
		}
		AtEnd(GameObject.Find("GameUI/Camera/Anchor/AchievementPanel").GetComponent<Animation>().GetClip("AchievementAnim"), "OnAnimationDone");
		AnimationClip hint = new AnimationClip();
		AtEnd(hint, "OnAnimationDone");
		GameObject.Find("GameUI/Camera/Anchor/HintLoop").GetComponent<Animator>().AddState("Show", hint);
		// the HUD's detail pop-ups, shown by their buttons
		Hidden("GameUI/Camera/Anchor/MainMenuPanel/Anchor - Top/Panel/HudTopShape_05a/XPDetails");
		Hidden("GameUI/Camera/Anchor/MainMenuPanel/Anchor - Top/Panel/HudTopShape_06/CrewDetails");
		// the UI camera looks at its widgets from in front of them, as the kit's cameras do
		GameObject.Find("GameUI/Camera").GetComponent<Camera>().nearClipPlane = -10f;
		// and its kit's event system sends a tapped button its press and click
		GameObject.Find("GameUI/Camera").GetComponent<UICamera>();
		// the build menu's room card is a widget; its "!" button, off the card's middle, takes taps too
		GameObject card = Resources.Load<GameObject>("UI/Prefabs/ItemOne");
		card.layer = LayerMask.NameToLayer("NGUI");
		card.GetComponent<BoxCollider>();
		GameObject exclaim = card.transform.FindChild("Exclamation").gameObject;
		exclaim.layer = card.layer;
		exclaim.tag = "Exclaim";
		exclaim.transform.localPosition = new Vector3(120f, 120f, 0f);
		exclaim.GetComponent<BoxCollider>();
		// the room menus' close buttons, which the back key takes over
		Button<MainMenuAction>("MainMenuPanel/Anchor - Bottom/Panel/btn_Close", "OnClickMoveRoomClose");
		Button<MainMenuAction>("MainMenuPanel/Anchor - Bottom/PanelStaticRooms/btn_Close", "OnClickStaticRoomClose");
		Button<MainMenuAction>("MainMenuPanel/Anchor - Bottom/PanelConstruct/btn_Close", "OnClickRoomConstructClose");
		Button<HandleRoomMove>("MainMenuPanel/Anchor - Bottom/PanelDamage/btn_Close", "OnClickClose");
		Button<HandleRoomMove>("MainMenuPanel/Anchor - Bottom/PanelRepair/btn_Close", "OnClickClose");
		Button<HandleRoomMove>("MainMenuPanel/Anchor - Bottom/PanelUpgrade/btn_Close", "OnClickClose");
		Button<HandleRoomMove>("MainMenuPanel/Anchor - Bottom/PanelTrains/btn_Close", "OnClickClose");
		Button<EmptyRoomClickAction>("EmptyRoomClickPanel/Anchor - Bottom/Panel/btn_exit", "OnClickExit");
		// the build menu's bottom bar (its exit button) sits below the cards
		GameObject.Find("GameUI/Camera/Anchor/EmptyRoomClickPanel/Anchor - Bottom").transform.localPosition = new Vector3(0f, -280f, 0f);
		// the build menu opens on its personnel tab: one tab's cards show at a time
		foreach (string tab in new[] { "Operations", "Science", "Security" })
		{
			GameObject.Find("GameUI/Camera/Anchor/EmptyRoomClickPanel/Anchor - Center/Panel/ScrollViewFor" + tab).SetActive(false);
		}
		// the purchase screens' and the gallery's back buttons, which the back key takes over
		Button<CommandMenuAction>("CommandPanel/Purachase_Right/Rightpannel_04", "OnClickExit");
		Button<ResearchScreenMenuAction>("ResearchPanel/Purachase_Right/Rightpannel_04", "OnClickExit");
		Button<PowerPurchaseMenuAction>("PowerPanel/Purachase_Right/Rightpannel_04", "OnClickExit");
		Button<DilithiumPurchaseMenuAction>("DilithiumPurchasePanel/Purachase_Right/Rightpannel_04", "OnClickExit");
		Button<GalleryScreenAction>("Gallery/TopAnchor/TopPanel06", "OnClickBack");
		Button<GalleryScreenAction>("Gallery/TopAnchor/TopPanel07", "OnClickFullImageBack");
		// the HUD's ship view button, which the back key takes over on the exploration map
		Button<MainMenuAction>("MainMenuPanel/Anchor - Top/Panel/HudTopShape_07a", "OnClickExplorationExit");
		// the holodeck's play button, below its list of finished challenges
		Button<HolodeckMenuAction>("HolodeckRoomScreen/BottomPanel/Bottom Panel06", "OnClickPlay");
		// the ship info screens' labels hold the code of the ship each screen sells
		GameObject.Find("GameUI/Camera/Anchor/NextGenerationInfoScreen/Anchor_Center/lblShipCode").GetComponent<UILabel>().text = Const.SHIP_TNG_CODE;
		GameObject.Find("GameUI/Camera/Anchor/OriginalSeriesInfoScreen/Anchor_Center/lblShipCode").GetComponent<UILabel>().text = Const.SHIP_TOS_CODE;
		Hidden("GameUI/Camera/Anchor/TextAnnouncement").GetComponent<OfferManager>();
		Hidden("GameUI/Camera/Anchor/ImageAnnouncement").GetComponent<OfferManager>();
		// the Federation room's VIPs, each a portrait and its locked twin, which the player taps; the
		// VIP info screen's back and beam-aboard buttons
		for (int i = 0; i < FederationVips.Length; i++)
		{
			foreach (string name in new string[] { FederationVips[i], FederationVips[i] + "_Locked" })
			{
				GameObject vip = GameObject.Find("GameUI/Camera/Anchor/FederationRoom/Sprites/" + name);
				vip.layer = LayerMask.NameToLayer("NGUI");
				vip.transform.localPosition = new Vector3(300f * i - 150f, 0f, 0f);
				vip.transform.localScale = new Vector3(200f, 300f, 1f);
				vip.GetComponent<BoxCollider>();
				vip.SetActive(name.EndsWith("_Locked"));
			}
		}
		Button<CharacterInfoClickAction>("CharacterInfoPanel/CharacterVIPInfoScreen_Bottom/CIBBack_Pannel", "OnClickVipInfoBack");
		Button<CharacterInfoClickAction>("CharacterInfoPanel/CharacterVIPInfoScreen_Bottom/CIBAssign_Pannel", "OnClickVipAssign");
		Hidden("GameUI/Camera/Anchor/FederationRoom").GetComponent<VIPRoomAction>();
		Hidden("GameUI/Camera/Anchor/TrexilianCantina").GetComponent<VIPRoomAction>();

		// the sprite kit's atlases and animations of the uniforms, which the scene holds
		foreach (string atlas in UniformAtlases)
		{
			GameObject.Find("OT/Containers/" + atlas).GetComponent<OTSpriteAtlasCocos2D>();
		}
		foreach (string part in new string[] { "body", "hands", "leg", "logo" })
		{
			foreach (string uniform in new string[] { "officer", "femaleofficer", "WOK_male", "WOK_female", "TNG_male", "TNG_female" })
			{
				GameObject.Find("OT/Animations/" + uniform + "_" + part).GetComponent<OTAnimation>();
			}
		}
		GameObject.Find("OT/Animations/officer_sleeves").GetComponent<OTAnimation>();
		GameObject.Find("OT/Animations/femaleofficer_sleeves").GetComponent<OTAnimation>();

		// the cheat screen's row prefab: its collider, tagged as the screen's tap looks for it
		GameObject cheatRow = Resources.Load<GameObject>("UI/Prefabs/challengeItem");
		cheatRow.tag = "Cheat";
		cheatRow.GetComponent<BoxCollider>().size = new Vector3(800, 120, 1);

		// the avatar prefabs: a head, a body of five parts and legs, each an animating sprite; the crew's
		// legs are parts of the body (Avatar tints the body's "leg" parts), so the crew have no Legs
		foreach (string avatar in new string[] { "OfficerMale", "OfficerFemale", "CrewMale", "CrewFemale", "Alien" })
		{
			GameObject prefab = Resources.Load<GameObject>("Avatars/Prefabs/" + avatar);
			prefab.transform.FindChild("Head/Sprite").GetComponent<OTAnimatingSprite>();
			for (int i = 0; i < 5; i++)
			{
				prefab.transform.FindChild("Body/Sprite" + i).GetComponent<OTAnimatingSprite>();
			}
			if (!avatar.StartsWith("Crew"))
			{
				prefab.transform.FindChild("Legs/Sprite").GetComponent<OTAnimatingSprite>();
			}
		}
		// the officers' and the alien's tap boxes, by which a challenge's tap finds an officer to heal
		// or the enemy (the size the avatars Avatar builds itself get)
		foreach (string avatar in new string[] { "OfficerMale", "OfficerFemale", "Alien" })
		{
			Resources.Load<GameObject>("Avatars/Prefabs/" + avatar).GetComponent<BoxCollider>().size = new Vector3(30f, 40f, 1f);
		}

		// the ship's room images: a tile (scaled 0.02 by 0.06) shows one 180 by 120 units
		GameObject.Find("OT/Containers/ShipRooms").GetComponent<OTSpriteAtlasCocos2D>().sceneFrameSize = new Vector2(9000f, 2000f);
		// the video ad popup prefab: its script, which its claim and exit buttons call
		GameObject videoAdPopup = Resources.Load<GameObject>("UI/Prefabs/PopUps/VideoAdPopup");
		VideoAdPopupBehaviour videoAd = videoAdPopup.GetComponent<VideoAdPopupBehaviour>();
		videoAdPopup.transform.FindChild("Buttons/Btn_Claim").GetComponent<UIButton>().onClick = new List<EventDelegate> { new EventDelegate(videoAd, "OnClickClaim") };
		videoAdPopup.transform.FindChild("Buttons/Btn_Exit").GetComponent<UIButton>().onClick = new List<EventDelegate> { new EventDelegate(videoAd, "OnClickOk") };
		WireSceneButtons();

		OTTileMap tileMap = GameObject.Find("TileMap").GetComponent<OTTileMap>();
		LoadTileMap(tileMap, Path.Combine(Application.dataPath, "TileMap.txt"));
	}

	/// <summary>
	/// The star map's scrolling backdrop, the scene's buttons whose click the game reads back from
	/// their onClick list (a back button takes over the screen's exit) wired to their handlers, and
	/// the layout of the prefabs whose buttons are told apart by a tap.
	/// </summary>
	static void WireSceneButtons()
	{
		Transform anchor = GameObject.Find("GameUI/Camera/Anchor").transform;
		anchor.FindChild("ExplorationMapPanel").gameObject.GetComponent<ExplorationPanelParallaxControl>();
		AssignmentsMenuAction assignments = anchor.FindChild("AssignmentsScreen").gameObject.GetComponent<AssignmentsMenuAction>();
		Button(assignments, "Center Anchor/ExitBG", "OnClickExit");
		Button(assignments, "Center Anchor/ExitBGExploration", "OnClickExitExploration");
		MainMenuAction menu = anchor.FindChild("MainMenuPanel").gameObject.GetComponent<MainMenuAction>();
		// the HUD's anchors hold it to the top and bottom edges of the screen (UI pixels)
		menu.transform.FindChild("Anchor - Top").localPosition = new Vector3(0f, Screen.height / 2f, 0f);
		menu.transform.FindChild("Anchor - Bottom").localPosition = new Vector3(0f, -Screen.height / 2f, 0f);
		Button(menu, "Anchor - Bottom/PannelUnexplored/BottomPannel_04", "OnClickExplorationEngage");
		Button(menu, "Anchor - Bottom/PannelUnexplored/BottomPannel_05", "OnClickSystemExit");
		Button(menu, "Anchor - Bottom/PannelProbing/BottomPannel_04", "OnClickProbingSpeedUp");
		Button(menu, "Anchor - Bottom/PannelProbing/BottomPannel_05", "OnClickSystemExit");
		// a locked sector's purchase panel: unlock with resources above, probe at once with dilithium below
		Transform purchase = Resources.Load<GameObject>("Exploration/Prefabs/LockedScreenPurchase").transform;
		purchase.FindChild("CenterMidPanel2").GetComponent<BoxCollider>().size = new Vector3(300f, 100f, 1f);
		purchase.FindChild("CenterBotPanel").localPosition = new Vector3(0f, -150f, 0f);
		purchase.FindChild("CenterBotPanel").GetComponent<BoxCollider>().size = new Vector3(300f, 100f, 1f);
		// the success and failure popups' buttons stand apart on their right side
		foreach (string prefab in new string[] { "UI/Prefabs/PopUps/MissionSuccessPopUp", "UI/Prefabs/PopUps/MissionFailurePopUp" })
		{
			Transform result = Resources.Load<GameObject>(prefab).transform;
			Place(result, "Anchor - Right/btn_Accept", 300f, -150f);
			Place(result, "Anchor - Right/btn_Share", 300f, 0f);
			Place(result, "Anchor - Right/Rightpannel_03", 300f, 150f);
		}
		// the start popup of an episode, a mission or an away mission, and the captain's log: accept
		// below, reject above
		foreach (string prefab in new string[] { "UI/Prefabs/PopUps/StartEpisodePopup", "UI/Prefabs/PopUps/Captains Log" })
		{
			Transform start = Resources.Load<GameObject>(prefab).transform;
			Place(start, "Anchor - Right/btn_Accept", 300f, -150f);
			Place(start, "Anchor - Right/btn_Reject", 300f, 0f);
		}
		// a training's rewards log: its OK, hidden until then, where the log's accept was
		Transform log = Resources.Load<GameObject>("UI/Prefabs/PopUps/Captains Log").transform;
		Place(log, "Anchor - Right/btn_OK", 300f, -150f);
		log.FindChild("Anchor - Right/btn_OK").gameObject.SetActive(false);
		// an officer story's popup: engage and delay apart at its bottom
		Transform story = Resources.Load<GameObject>("UI/Prefabs/PopUps/StoryInfoPopUp").transform;
		Place(story, "BottomAnchor/BottomPanel02", 300f, -250f);
		Place(story, "BottomRightAnchor/BottomPanel01", -300f, -250f);
		// a mission's officer screen: its menu below the row of officer cards, each card with its info button
		Transform missionInfo = Resources.Load<GameObject>("UI/Prefabs/PopUps/MissionInfo").transform;
		missionInfo.FindChild("BottomAnchor/ScrollPanel/ScrollViewForOfficers").localPosition = new Vector3(-400f, 0f, 0f);
		missionInfo.FindChild("BottomAnchor/Menu/Exit").localPosition = new Vector3(-300f, -250f, 0f);
		missionInfo.FindChild("BottomAnchor/Menu/Engage").localPosition = new Vector3(300f, -250f, 0f);
		Transform officerCard = Resources.Load<GameObject>("UI/Prefabs/MissionOfficerItem").transform;
		officerCard.GetComponent<BoxCollider>().size = new Vector3(260f, 200f, 1f);
		officerCard.FindChild("Btn_Info").localPosition = new Vector3(100f, 130f, 0f);
		// the training screen's officer row (one a 225 pixels), picked by its collider; its script leaves
		// it at its world scale in the list, so its box is given in world units
		Resources.Load<GameObject>("UI/Prefabs/OfficerItem").GetComponent<BoxCollider>().size = new Vector3(200f, 250f, 1f) * (2f / Screen.height);
		// the away team's screen: its engage and exit buttons apart at its bottom, its guest star's box between
		Transform awayTeam = anchor.FindChild("AwayMissionCharacterSelectionScreen");
		Place(awayTeam, "BottomAnchor/btn_Accept", 300f, -250f);
		Place(awayTeam, "BottomAnchor/btn_Reject", -300f, -250f);
		Place(awayTeam, "GuestAnimation", 0f, -250f);
		// the mini game: its HUD buttons, the ship's trigger that takes in the rewards (on the ship, left
		// of the view), the asteroid it shoots and the rewards it pulls in (world units)
		Button(menu, "Anchor - Bottom/HudBottomPanel/HudBottomShape_01", "OnClickMiniGamePlay");
		Button(menu, "Anchor - Bottom/HudBottomPanel/HudBottomShape_01b", "OnClickMiniGameExit");
		GameObject shipTrigger = Resources.Load<GameObject>("MiniGame/Prefabs/SpaceShip/SpaceShipTrigger");
		shipTrigger.transform.position = new Vector3(-600f, 0f, 0f);
		shipTrigger.GetComponent<SpaceShipTrigger>();
		shipTrigger.GetComponent<Rigidbody>();
		shipTrigger.GetComponent<BoxCollider>().isTrigger = true;
		shipTrigger.GetComponent<BoxCollider>().size = new Vector3(200f, 200f, 10f);
		GameObject asteroid = Resources.Load<GameObject>("MiniGame/Prefabs/Asteroids/asteroid");
		asteroid.GetComponent<Asteroid>().SpriteImage = new Sprite[0];
		asteroid.GetComponent<Asteroid>().type = Asteroid.EAsteroidType.None;
		asteroid.GetComponent<SpriteRenderer>();
		asteroid.GetComponent<BoxCollider>().size = new Vector3(120f, 120f, 10f);
		foreach (string reward in new string[] { "Dilithium_old", "Command_old", "Research_old", "Power_old" })
		{
			Resources.Load<GameObject>("UI/Prefabs/Powers/" + reward).GetComponent<SpriteRenderer>();
		}
		// an assignment row is tapped on its collider (UI pixels)
		Resources.Load<GameObject>("UI/Prefabs/AssignmentsItem").GetComponent<BoxCollider>().size = new Vector3(900f, 70f, 1f);
		// and a holodeck row (one a 140 pixels)
		Resources.Load<GameObject>("UI/Prefabs/HolodeckItem").GetComponent<BoxCollider>().size = new Vector3(900f, 120f, 1f);
		// and a gallery thumbnail (four a row, 350 pixels apart, rows 200 apart)
		Resources.Load<GameObject>("UI/Prefabs/screenshot_small").GetComponent<BoxCollider>().size = new Vector3(300f, 180f, 1f);
		// the level-up popup's share button
		GameObject share = Resources.Load<GameObject>("UI/Prefabs/PopUps/Level Up").transform.FindChild("Sprite_FBShare").gameObject;
		share.GetComponent<UIButton>().onClick.Add(new EventDelegate(share.GetComponent<ShareFB>(), "OnLevelUp"));
		// the move panel over a moving room (a unit of it is 0.004 by 0.018 of the world's): cancel on its
		// left, place on its right, each over a third of the room, tapped through the game's camera
		Transform move = Resources.Load<GameObject>("GamePlay/Prefabs/Tiles/AddMovePanel").transform;
		move.FindChild("close").localPosition = new Vector3(-10000f, 0f, 0f);
		move.FindChild("close").GetComponent<BoxCollider>().size = new Vector3(15000f, 2000f, 1f);
		move.FindChild("place").localPosition = new Vector3(10000f, 0f, 0f);
		move.FindChild("place").GetComponent<BoxCollider>().size = new Vector3(15000f, 2000f, 1f);
	}

	/// <summary>
	/// A button of a prefab or panel at its place (UI pixels) with its tap box, on the kit's layer
	/// as the kit's widgets are.
	/// </summary>
	static void Place(Transform root, string path, float x, float y)
	{
		Transform button = root.FindChild(path);
		button.localPosition = new Vector3(x, y, 0f);
		button.gameObject.layer = LayerMask.NameToLayer("NGUI");
		button.GetComponent<BoxCollider>().size = new Vector3(200f, 100f, 1f);
	}

	/// <summary>
	/// A clip of a second whose event calls the method at its end.
	/// </summary>
	static void AtEnd(AnimationClip clip, string method)
	{
		clip.length = 1f;
		AnimationEvent end = new AnimationEvent();
		end.functionName = method;
		end.time = clip.length;
		clip.AddEvent(end);
	}

	static void Button(MonoBehaviour handler, string path, string method)
	{
		handler.transform.FindChild(path).GetComponent<UIButton>().onClick.Add(new EventDelegate(handler, method));
	}

	static readonly string[] FederationVips = { "o1850", "o1853" };

	static readonly string[] UniformAtlases = { "officer_body", "femaleofficer_body", "WOK_male", "WOK_female", "TNG_male", "TNG_female" };

	static readonly string[] HiddenPanels = {
		"MainMenuPanel", "StorePanel", "VIPOfficersScreen", "ExplorationMapPanel",
		"Challenge_1_4_1_Panel", "Challenge_1_5_0_Panel", "Challenge_1_5_3_Panel", "Challenge_1_4_3_Panel",
		"StarBase", "EmptyRoomClickPanel", "OfficerClickPanel", "CharacterInfoPanel",
		"NoOfficersPanel", "CommandPanel", "ResearchPanel", "PowerPanel", "DilithiumPurchasePanel", "MenuScreen",
		"MenuSettings", "MenuSocial", "Gallery", "SickOfficersScreen", "CreditsPanel", "ContactUsPanel",
		"SendMessagePanel", "NotificationsPanel", "SpecialUniformScreen", "ShipsScreen", "ShipsSeriesScreen",
		"Achievements", "RoomScreenInfo", "SpecialRoomScreenInfo", "CharacterTrainScreen", "TrainOfficers",
		"AwayMissionCharacterSelectionScreen", "DeconstructionScreenInfo", "MiniGamePanel",
		"DestructionforCrewQuarter", "HolodeckRoomScreen", "CheatChallenges", "NextGenerationPackScreen",
		"NextGenerationInfoScreen", "OriginalSeriesInfoScreen", "AssignmentsScreen", "RateTheApp", "DailyBonus",
		"AchievementPanel"
	};

	static void Script<T>(string panel) where T : Component
	{
		GameObject.Find("GameUI/Camera/Anchor/" + panel).GetComponent<T>();
	}

	/// <summary>
	/// A button of a panel of the game UI whose click calls a method of the panel's script.
	/// </summary>
	static void Button<T>(string path, string method) where T : MonoBehaviour
	{
		int panel = path.IndexOf('/');
		T script = GameObject.Find("GameUI/Camera/Anchor/" + path.Substring(0, panel)).GetComponent<T>();
		Button(script, path.Substring(panel + 1), method);
	}

	static GameObject Hidden(string path)
	{
		GameObject panel = GameObject.Find(path);
		panel.SetActive(false);
		return panel;
	}

	/// <summary>
	/// The scene's tile map: one line a column of the ship, one tile type a row, column-major as the
	/// kit stores its layer.
	/// </summary>
	static void LoadTileMap(OTTileMap tileMap, string path)
	{
		string[] columns = File.ReadAllLines(path);
		int rows = columns[0].Split(' ').Length;
		int[] tiles = new int[rows * columns.Length];
		for (int c = 0; c < columns.Length; c++)
		{
			string[] row = columns[c].Split(' ');
			for (int r = 0; r < rows; r++)
			{
				tiles[rows * c + r] = int.Parse(row[r]);
			}
		}
		tileMap.mapSize = new Vector2(rows, columns.Length);
		tileMap.mapTileSize = new Vector2(180, 120);
		OTTileMapLayer layer = new OTTileMapLayer();
		layer.tiles = tiles;
		tileMap.layers = new OTTileMapLayer[] { layer };
	}
}
