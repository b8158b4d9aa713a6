using UnityEngine;

/// <summary>
/// One player. The fruit fly along curves across the view; a curve that would meet a live
/// target's is drawn again, up to MaxDraws times.
/// </summary>
public class SinglePlayer2 : LevelBaseScript
{
    const int MaxDraws = 20;

    void Start()
    {
        Init(1);
    }

    protected override void SetupPath(TargetScript.FruitSetup fs)
    {
        fs.mSpeedMul = 1f;
        fs.mCurve = MakeCurve();
        for (int i = 1; i < MaxDraws && MeetsTarget(fs.mCurve); i++)
            fs.mCurve = MakeCurve();
    }

    /// <summary>
    /// From just outside one side of the view, through a point in its middle, to just outside
    /// the other side.
    /// </summary>
    LinearCurve MakeCurve()
    {
        float side = Random.value < 0.5f ? -0.1f : 1.1f;
        Vector3 start = PlayerScript.ViewPort2GamePlane(new Vector3(side, 0.4f + 0.5f * Random.value, 0f));
        Vector3 middle = PlayerScript.ViewPort2GamePlane(new Vector3(0.5f, 0.5f + 0.4f * Random.value, 0f));
        Vector3 end = PlayerScript.ViewPort2GamePlane(new Vector3(1f - side, 0.4f + 0.5f * Random.value, 0f));
        Vector3 tangent = (end - start) / 6f;

        BezierCurve bc = new BezierCurve();
        bc.AddPoint(start, tangent, GetScale() * (2f + 2f * Random.value));
        bc.AddPoint(middle, tangent, GetScale() * (2f + 2f * Random.value));
        bc.AddPoint(end, tangent, GetScale() * (2f + 2f * Random.value));
        bc.Prepare();

        LinearCurve curve = new LinearCurve();
        curve.Init(bc, 0.1f);
        return curve;
    }

    bool MeetsTarget(LinearCurve curve)
    {
        // The largest fruit is 1.2 times the scale across.
        float radius = GetScale() * 0.6f;
        foreach (TargetScript target in mTargets)
        {
            float starttime;
            LinearCurve other = target.GetLinearCurve(out starttime);
            if (LinearCurve.Colliding(curve, Time.fixedTime, radius, other, starttime, radius))
                return true;
        }
        return false;
    }
}
