using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// The path finder the avatars walk by: AStarHelper over PathNode objects of the engine.
[Collection("Game")]
public class PathFindingTests
{
	static PathNode Node(float x, float z)
	{
		return PathNode.Spawn(new Vector3(x, 0, z));
	}

	static void Link(PathNode a, PathNode b)
	{
		a.connections.Add(b);
		b.connections.Add(a);
	}

	[Fact]
	public void FindsTheShortestPathAndGoesRoundADestroyedNode()
	{
		EngineHost.Reset();
		// a - b - d directly, or a - c1 - c2 - d the long way round
		PathNode a = Node(0, 0), b = Node(1, 0), d = Node(2, 0), c1 = Node(0, 1), c2 = Node(2, 1);
		Link(a, b); Link(b, d); Link(a, c1); Link(c1, c2); Link(c2, d);

		Assert.Equal(new List<PathNode> { a, b, d }, AStarHelper.Calculate(a, d));

		Object.Destroy(b.gameObject);
		EngineHost.RunFrame();
		Assert.Equal(new List<PathNode> { a, c1, c2, d }, AStarHelper.Calculate(a, d));

		Object.Destroy(c1.gameObject);
		EngineHost.RunFrame();
		Assert.Null(AStarHelper.Calculate(a, d));
	}
}
