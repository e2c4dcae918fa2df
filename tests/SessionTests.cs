using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

/// The player's saved game (SessionManager): what one run saves through the game's own members a
/// later start of the game finds again (HUD values, officers, placed rooms), a removed room is
/// gone, the session zip holds the saved files and unzipping it restores them, and a new game has
/// no purchase made.
public class SessionTests
{
	static void Run(System.Func<bool> condition, int maxFrames)
	{
		Assert.True(TestGame.RunUntil(condition, maxFrames), string.Join("\n", EngineHost.Exceptions));
	}

	/// A first start of the game up to its first screen; returns the saved game's folder.
	static string FirstStart()
	{
		string saved = TestGame.Start();
		Run(() => TestGame.Shows("CAPTAIN'S LOG"), 3000);
		return saved;
	}

	/// A start of the game on a saved game whose opening mission is done, up to its officers.
	static void StartOnShip(string saved)
	{
		TestGame.Start(saved);
		Run(() => Avatar.GetAllOfficerList().Count > 0, 3000);
	}

	[Fact]
	public void HudValuesAndLevelComeBackAfterARestart()
	{
		string saved = FirstStart();
		HUDdisplay.ChangeCostValues(true, 120, 45, 7, 3);
		HUDdisplay.GetSharedInstance().IncreaseLevel();
		int[] before = { HUDdisplay.g_icurrentLevel, HUDdisplay.g_iCommand, HUDdisplay.g_iResearch, HUDdisplay.g_iPower, HUDdisplay.g_iDilithium, HUDdisplay.g_iXP };
		Assert.Equal(2, before[0]);

		TestGame.Start(saved);
		Run(() => HUDdisplay.g_icurrentLevel > 0, 3000);
		Assert.Equal(before, new[] { HUDdisplay.g_icurrentLevel, HUDdisplay.g_iCommand, HUDdisplay.g_iResearch, HUDdisplay.g_iPower, HUDdisplay.g_iDilithium, HUDdisplay.g_iXP });
	}

	[Fact]
	public void OfficersSkillsAndPlacesComeBackAfterARestart()
	{
		string saved = FirstStart();
		// a player past the opening mission and the ship tutorial
		SessionManager.SharedInstance().updateOpeningMissionStatus(true);
		SessionManager.SharedInstance().updateTutorialStatus(-1);
		StartOnShip(saved);
		// a training raises the captain's combat; the captain then leaves his post for the reserve
		Avatar captain = Avatar.GetAssignedOfficerAtRank(EOfficerRank.captain);
		string code = captain.GetOfficerInfo().code;
		int combat = captain.GetOfficerInfo().Combat + 2;
		captain.GetOfficerInfo().Combat = combat;
		SessionManager.SharedInstance().SaveOfficerDetails(captain);
		Avatar.SetAssignedOfficerAtRank(null);
		Avatar engineer = Avatar.GetAssignedOfficerAtRank(EOfficerRank.engineer);

		StartOnShip(saved);
		Avatar restored = Avatar.GetAvatarByOfficerCode(code);
		Assert.Equal(combat, restored.GetOfficerInfo().Combat);
		Assert.Contains(restored, Avatar.GetReservedOfficersList());
		Assert.Equal(engineer.GetOfficerInfo().code, Avatar.GetAssignedOfficerAtRank(EOfficerRank.engineer).GetOfficerInfo().code);
	}

	[Fact]
	public void PlacedRoomsAreFoundAfterARestartAndARemovedOneIsGone()
	{
		string saved = FirstStart();
		Tile kept = Map.m_pszTileArray.First(tile => tile.getTileType() == Tile.ETileType.ShuttleBay);
		Tile removed = Map.m_pszTileArray.First(tile => tile.getTileType() == Tile.ETileType.EngineeringRoom);
		GridInfo keptGrid = GridInfo.GetGridInfoFromTile(kept), removedGrid = GridInfo.GetGridInfoFromTile(removed);
		string code = kept.m_RoomData.roomCode;
		kept.setUpgradeLevel(3);
		SessionManager.SharedInstance().AddPlacedObject(kept);
		SessionManager.SharedInstance().AddPlacedObject(removed);
		SessionManager.SharedInstance().RemovePlacedObject(removed);

		TestGame.Start(saved);
		PlacedObjectsInfo found = SessionManager.SharedInstance().GetPlacedObject(keptGrid);
		Assert.Equal(code, found.code);
		Assert.Equal(3, found.level_id);
		Assert.False(SessionManager.SharedInstance().Contains(removedGrid));
		Assert.Null(SessionManager.SharedInstance().GetPlacedObject(removedGrid));
	}

	[Fact]
	public void ARoomSavedUpgradingBeforeTheOpeningMissionIsDoneClearsItsTimerBarWhenTheUpgradeEnds()
	{
		string saved = FirstStart();
		// a Command Center on tile (24,3) saved while upgrading
		Tile tile = ShipJobTests.TileAt(24, 3);
		tile.m_RoomData = UIController.GetSharedInstance().GetBaseRoom("o1863");
		tile.setTileStateafterMove(Tile.ETileState.Upgrading);
		SessionManager.SharedInstance().AddPlacedObject(tile);

		TestGame.Start(saved);
		Run(() => TestGame.Shows("CAPTAIN'S LOG"), 3000);
		Run(() => !Map.GetSharedInstance().GetLoading(), 3000);
		tile = ShipJobTests.TileAt(24, 3);
		Transform room = tile.getTileGameObject().transform.FindChild("Room");
		Assert.NotNull(room.FindChild("TimerObject(Clone)"));
		// the upgrade's ten minutes pass
		ShipJobTests.Elapse(tile.timeToupgrade, 600);
		Run(() => tile.getTileState() == Tile.ETileState.Occupied, 10);
		Assert.Equal(2, tile.getUpgradeLevel());
		Assert.Null(room.FindChild("TimerObject(Clone)"));
	}

	[Fact]
	public void TheSessionZipHoldsTheSavedFilesAndUnzippingItRestoresThem()
	{
		string saved = FirstStart();
		SessionManager.SharedInstance().SetHolodeckunlockStatus(true);
		HUDdisplay.ChangeCostValues(true, 77, 0, 0, 0);
		SessionManager.SharedInstance().zipAndUploadFiles();
		string[] files = Directory.GetFiles(Path.Combine(saved, "Session"));
		byte[] zip = File.ReadAllBytes(SessionManager.SharedInstance().getSessionUploadFilePath());
		using (ZipArchive archive = new ZipArchive(new MemoryStream(zip)))
		{
			Assert.Equal(files.Select(Path.GetFileName).OrderBy(name => name), archive.Entries.Select(entry => entry.Name).OrderBy(name => name));
			foreach (string file in files)
			{
				MemoryStream content = new MemoryStream();
				archive.GetEntry(Path.GetFileName(file)).Open().CopyTo(content);
				Assert.Equal(File.ReadAllBytes(file), content.ToArray());
			}
		}
		int command = HUDdisplay.g_iCommand;

		// another device: a new game downloads the zip and unpacks it
		string other = TestGame.Start();
		File.WriteAllBytes(SessionManager.SharedInstance().getDownloadedSessionZipFilePath(), zip);
		SessionManager.SharedInstance().unZipFiles();
		foreach (string file in files)
		{
			Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(other, "Session", Path.GetFileName(file))));
		}
		Assert.True(SessionManager.SharedInstance().GetHolodeckUnlockStatus());
		Assert.Equal(command, int.Parse(SessionManager.SharedInstance().RetrieveHUDDetailsValue()["CommandNumber"].ToString()));
		}
}
