// Stand-in for the Orthello 2D sprite kit's OTTileMap: a tile map that holds its size, tile size and layers.
using UnityEngine;

/// <summary>A tile map: its size in cells, the size of a tile and its layers of tiles. Nothing is drawn.</summary>
public class OTTileMap : MonoBehaviour
{
	/// <summary>The map size in cells (columns, rows).</summary>
	public Vector2 mapSize = Vector2.zero;
	/// <summary>The size of one tile in pixels.</summary>
	public Vector2 mapTileSize = Vector2.zero;
	/// <summary>The map's layers, the first drawn first.</summary>
	public OTTileMapLayer[] layers = new OTTileMapLayer[0];
}
