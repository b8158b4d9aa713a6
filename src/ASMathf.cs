using UnityEngine;

public class ASMathf
{
    static Vector2 MatRow = new Vector2();
    // solve for p1 + t * d1 = p2 + u * d2
    // return p1 + t * d1
    public static Vector2 IntersectLines2(Vector2 p1, Vector2 d1, Vector2 p2, Vector2 d2)
    {

        // The directions must not be parallel: parallel directions give cross = 0.
        float cross = d1.x * d2.y - d1.y * d2.x;

        MatRow.x = d2.y;
        MatRow.y = -d2.x;

        float f = Vector2.Dot(MatRow, p2 - p1);

        float t = f / cross;

        Vector2 res = p1 + t * d1;

        return res;
    }
}
