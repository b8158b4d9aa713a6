using UnityEngine;

public class ASMathf
{
    static Vector2 MatRow = new Vector2();
    // solve for p1 + t * d1 = p2 + u * d2
    // return p1 + t * d1
    public static Vector2 IntersectLines2(Vector2 p1, Vector2 d1, Vector2 p2, Vector2 d2)
    {

        // dx is the 2D cross product of d1 and d2, so the directions must not be parallel.
        // Parallel directions give dx = 0.
        float dx = d1.x * d2.y - d1.y * d2.x;

        MatRow.x = d2.y;
        MatRow.y = -d2.x;

        float f = Vector2.Dot(MatRow, p2 - p1);

        float t = f / dx;

        Vector2 res = p1 + t * d1;

        return res;
    }
}
