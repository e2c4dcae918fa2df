/*
 * A scene node for AStarHelper that exposes its transform position and a list of neighbour links,
 * and counts as invalid once Unity has destroyed it. Spawn creates a cube carrying the component.
 * CreateGrid lays out w by h of them on the XZ plane, leaves random holes, and links each node to
 * its surviving neighbours, up to eight of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathNode : MonoBehaviour, IPathNode<PathNode>
{	
    public Color nodeColor = new Color(0.05f, 0.3f, 0.05f, 0.1f);
    public List<PathNode> connections;

    public static int pnIndex = 0;

    #region properties
	
    public bool Invalid
    {
        // Uses Unity's overloaded equality, under which a destroyed component compares equal to
        // null, so stale references read as invalid.
        get { return this == null; }
    }

    public List<PathNode> Connections
    {
        get { return this.connections; }
    }

    public Vector3 Position
    {
        get { return transform.position; }
    }
    #endregion

    public void Update()
    {
        if (connections == null)
        {
            return;
        }
    }

    public void Awake()
    {
        // Ensures CreateGrid has a list to add links to; Unity runs Awake inside AddComponent on
        // an active object, before Spawn returns.
        if (connections == null)
        {
            connections = new List<PathNode>();
        }
    }

    public static PathNode Spawn(Vector3 inPosition)
    {
        GameObject tGameObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
        tGameObject.name = "pn_" + pnIndex;
        tGameObject.transform.position = inPosition;
        pnIndex++;

        PathNode pn = tGameObject.AddComponent<PathNode>();
        return pn;
    }

    public static List<PathNode> CreateGrid(Vector3 center, Vector3 spacing, int[] dim, float randomSpace)
    {
        GameObject tGridParent = new GameObject("grid");
        // Reseeds Unity's shared generator with a fixed value, so repeated calls with the same
        // arguments leave the same holes.
        UnityEngine.Random.seed = 1337;
        int w = dim[0];
        int h = dim[1];

        // Nodes sit at cell centres around center. With w 4, spacing.x 2 and center.x 0, gridWidth
        // is 8 and the first x is -4 + 1 = -3, so the columns land at -3, -1, 1 and 3. Only
        // spacing.x and spacing.z are used, and every node has y 0.
        var gridWidth = spacing.x * w;
        var gridHeight = spacing.z * h;

        // tl
        float startingX = center.x - gridWidth / 2 + spacing.x / 2;
        float startingZ = center.z - gridHeight / 2 + spacing.z / 2;

        List<PathNode> grid = new List<PathNode>();

        // spawn nodes
        for (int i = 0; i < w; i++)
        {
            float x = i * spacing.x + startingX;
            for (int j = 0; j < h; j++)
            {
                // randomSpace is the chance of a hole. A null is still added, so a cell's index
                // stays i * h + j.
                if (randomSpace > 0 && UnityEngine.Random.value <= randomSpace)
                {
                    grid.Add(null);
                    continue;
                }
                float z = j * spacing.z + startingZ;
                PathNode pn = PathNode.Spawn(new Vector3(x, 0, z));
                grid.Add(pn);
                pn.transform.parent = tGridParent.transform;
            }
        }

        for (int i = 0; i < w; i++)
        {
            for (int j = 0; j < h; j++)
            {
                // Column-major index: with h 3, cell (1, 1) is index 4, and its eight neighbours
                // are 1, 7, 3, 5, 0, 8, 2 and 6.
                int index = (i * h) + j;
                List<int> indexes = new List<int>();
                PathNode pn = grid[index];
                if (AStarHelper.Invalid(pn))
                {
                    continue;
                }

                // l
                if (i != 0)
                {
                    indexes.Add((i - 1) * h + j);
                }

                // r
                if (i != w - 1)
                {
                    indexes.Add((i + 1) * h + j);
                }
                // t
                if (j != 0)
                {
                    indexes.Add(i * h + (j - 1));
                }
                // b
                if (j != h - 1)
                {
                    indexes.Add(i * h + (j + 1));
                }
                // tl
                if (i != 0 && j != 0)
                {
                    indexes.Add((i - 1) * h + (j - 1));
                }
                // br
                if (i != w - 1 && j != h - 1)
                {
                    indexes.Add((i + 1) * h + (j + 1));
                }
                //tr
                if (i != 0 && j != h - 1)
                {
                    indexes.Add((i - 1) * h + (j + 1));
                }
                //bl
                if (i != w - 1 && j != 0)
                {
                    indexes.Add((i + 1) * h + (j - 1));
                }
                // Holes are skipped. Both nodes of an adjacent pair run this loop, so the links
                // end up going both ways.
                foreach (int n in indexes)
                {
                    PathNode n2 = grid[n];
                    if (AStarHelper.Invalid(n2))
                    {
                        continue;
                    }
                    pn.Connections.Add(n2);
                }
            }
        }
        return grid;
    }
}
