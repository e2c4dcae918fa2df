/*
 * Finds a path between two nodes of an IPathNode graph with A* search. Straight-line distance
 * between node positions serves as both the step cost and the heuristic. Calculate keeps an open
 * list, a closed list and per-node score dictionaries, and uses LowestScore to pick the next node.
 * Once the goal is taken, ReconstructPath follows the cameFrom links back to the start. Callers
 * also use Invalid, so null and invalid nodes are treated alike everywhere.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AStarHelper
{
    public static bool Invalid<T>(T inNode) where T : IPathNode<T>
    {
        if (inNode == null || inNode.Invalid)
        {
            return true;
        }
        return false;
    }

    static float Distance<T>(T start, T goal) where T : IPathNode<T>
    {
        if (AStarHelper.Invalid(start) || AStarHelper.Invalid(goal))
        {
            // Invalid endpoints get the largest float, so a step to or from one never looks
            // cheaper than a real step.
            return float.MaxValue;
        }
        return Vector3.Distance(start.Position, goal.Position);
    }

    static float HeuristicCostEstimate<T>(T start, T goal) where T : IPathNode<T>
    {
        return AStarHelper.Distance(start, goal);
    }

    static T LowestScore<T>(List<T> openset, Dictionary<T, float> scores) where T : IPathNode<T>
    {
        int index = 0;
        float val = float.MaxValue;
        for (int i = 0; i < openset.Count; i++)
        {
            // Strict greater-than lets equal scores overwrite, so the last of any tie wins: with
            // fScores 5, 3, 3 the index ends at 2. Calculate only calls this while the open list
            // is non-empty.
            if (scores[openset[i]] > val)
            {
                continue;
            }
            index = i;
            val = scores[openset[i]];
        }
        return openset[index];
    }

	public static List<T> Calculate<T>(T start, T goal) where T : IPathNode<T>
    {
        List<T> closedset = new List<T>();
        List<T> openset = new List<T>();
        openset.Add(start);
        Dictionary<T, T> cameFrom = new Dictionary<T, T>();
        Dictionary<T, float> gScore = new Dictionary<T, float>();
        gScore[start] = 0;
        Dictionary<T, float> hScore = new Dictionary<T, float>();
        hScore[start] = HeuristicCostEstimate(start, goal);
        Dictionary<T, float> fScore = new Dictionary<T, float>();
        fScore[start] = hScore[start];
        while (openset.Count != 0)
        {
            T current = LowestScore(openset, fScore);
            // When start equals goal, the first pass returns a one-element path.
            if (current.Equals(goal))
            {
                List<T> result = new List<T>();
                ReconstructPath(cameFrom, current, ref result);
                return result;
            }
            openset.Remove(current);
            closedset.Add(current);
            var connections = current.Connections;
            foreach (T neighbor in connections)
            {
                if (AStarHelper.Invalid(neighbor) || closedset.Contains(neighbor))
                {
                    continue;
                }
                // Cost of reaching neighbor through current: for example, 4 so far plus a step of
                // 1.5 gives 5.5.
                float tempGScore = gScore[current] + Distance(current, neighbor);
                bool tempIsBetter = false;
                if (!openset.Contains(neighbor))
                {
                    openset.Add(neighbor);
                    tempIsBetter = true;
                }
                else if (tempGScore < gScore[neighbor])
                {
                    tempIsBetter = true;
                }
                if (tempIsBetter)
                {
                    cameFrom[neighbor] = current;
                    gScore[neighbor] = tempGScore;
                    hScore[neighbor] = HeuristicCostEstimate(neighbor, goal);
                    fScore[neighbor] = gScore[neighbor] + hScore[neighbor];
                }
            }
        }
        // The open list ran out without reaching the goal, so the caller gets null rather than an
        // empty list.
        return null;
    }

	/// <summary>
	/// Recurses back to the first node that has no predecessor before adding anything, so the list
	/// runs from start to current_node, both included.
	/// </summary>
	static void ReconstructPath<T>(Dictionary<T, T> came_from, T current_node, ref List<T> result) where T : IPathNode<T>
    {
        if (came_from.ContainsKey(current_node))
        {
            ReconstructPath<T>(came_from, came_from[current_node], ref result);
            result.Add(current_node);
        }
        else
        {
            result.Add(current_node);
        }
    }
}
