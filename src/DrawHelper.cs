/*
 * Draws a wireframe box for debugging with Debug.DrawLine, centred on a world position and sized
 * separately on each axis.
 */
using UnityEngine;

public class DrawHelper
{
    public static void DrawCube(Vector3 position, Vector3 size, Color color)
    {
        // Corners are built as half-size offsets from the origin and then shifted by position; a
        // size of (2, 2, 2) puts the corners at plus or minus 1 on each axis.
        Vector3 tFrontBLeft = new Vector3(-size.x / 2, -size.y / 2, -size.z / 2);
        Vector3 tFrontBRight = new Vector3(size.x / 2, -size.y / 2, -size.z / 2);
        Vector3 tFrontTRight = new Vector3(size.x / 2, size.y / 2, -size.z / 2);
        Vector3 tFrontTLeft = new Vector3(-size.x / 2, size.y / 2, -size.z / 2);
        Vector3 tBackBLeft = new Vector3(-size.x / 2, -size.y / 2, size.z / 2);
        Vector3 tBackBRight = new Vector3(size.x / 2, -size.y / 2, size.z / 2);
        Vector3 tBackTRight = new Vector3(size.x / 2, size.y / 2, size.z / 2);
        Vector3 tBackTLeft = new Vector3(-size.x / 2, size.y / 2, size.z / 2);

        Vector3[] tPoints = new Vector3[8] { tFrontBLeft, tFrontBRight, tFrontTRight, tFrontTLeft, tBackBLeft, tBackBRight, tBackTRight, tBackTLeft };
        for (int i = 0; i < tPoints.Length; ++i)
        {
            tPoints[i] += position;
        }

        // Joins every ordered pair of distinct corners, giving 56 DrawLine calls. Each of the 28
        // corner pairs is drawn twice, covering the edges plus the face and body diagonals.
        for (int i = 0; i < tPoints.Length; ++i)
        {
            for (int j = 0; j < tPoints.Length; ++j)
            {
                if (i != j)
                {
                    Debug.DrawLine(tPoints[i], tPoints[j], color);
                }
            }
        }
    }
}
