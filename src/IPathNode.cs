using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A node of the path-finding graph that AStarHelper searches.
/// </summary>
public interface IPathNode<T>
{
	List<T> Connections { get; }
	Vector3 Position { get; }
	bool Invalid { get; }
}
