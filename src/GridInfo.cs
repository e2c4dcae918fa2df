using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One cell of the ship's grid (a "gridInfo" entry of the game data). Built from a dict with the
/// keys code ("grid A,B"), row and col (the tile it stands for), TypeofRoom (0 for a cell where
/// rooms are placed) and ExpansionLevel (the map expansion that opens it).
/// </summary>
public class GridInfo
{
	/// <summary>"grid A,B"; A and B name the cell and are not its row and column.</summary>
	public string code;
	public int row;
	public int col;
	public int TypeofRoom;
	public int ExpansionLevel;

	public GridInfo(Hashtable gridData)
	{
		code = HashTableRetrieval.GetString(gridData, "code");
		row = HashTableRetrieval.GetInt(gridData, "row");
		col = HashTableRetrieval.GetInt(gridData, "col");
		TypeofRoom = HashTableRetrieval.GetInt(gridData, "TypeofRoom");
		ExpansionLevel = HashTableRetrieval.GetInt(gridData, "ExpansionLevel");
	}

	/// <summary>
	/// The grid entry of a tile (same row and column), or null when the grid has none.
	/// </summary>
	public static GridInfo GetGridInfoFromTile(Tile tile)
	{
		List<GridInfo> allGridInfo = MainDriver.GetSharedInstance().g_AllGridInfo;
		for (int i = 0; i < allGridInfo.Count; i++)
		{
			if (allGridInfo[i].row == tile.getRow() && allGridInfo[i].col == tile.getCol())
			{
				return allGridInfo[i];
			}
		}
		return null;
	}
}
