// Stand-in for the Orthello 2D sprite kit's OTTileMapLayer: one layer of a tile map, holding its tiles.

/// <summary>One layer of an OTTileMap: the tile ids of every cell.</summary>
[System.Serializable]
public class OTTileMapLayer
{
	/// <summary>The layer's name.</summary>
	public string name = "";
	/// <summary>The tile id of every cell, as the map was saved.</summary>
	public int[] tiles = new int[0];
}
