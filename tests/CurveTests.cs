using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CurveTests : GameTest
{
    [Fact]
    public void CubicBezier4RunsFromEndToEndAlongItsDirections()
    {
        CubicBezier4 bez = new CubicBezier4();
        bez.Set(new Vector4(0, 0, 0, 1), new Vector4(1, 1, 0, 0), new Vector4(3, 0, 0, 2), new Vector4(1, -1, 0, 0));

        Near(new Vector3(0, 0, 0), bez.Evaluate4(0f));
        Near(new Vector3(3, 0, 0), bez.Evaluate4(1f));
        // Control points (0,0) (1,1) (2,1) (3,0), speeds 1 1 2 2.
        Near(new Vector3(1.5f, 0.75f, 0), bez.Evaluate4(0.5f));
        Assert.Equal(1.5f, bez.Evaluate4(0.5f).w, 4);

        List<Vector3> points = new List<Vector3>();
        List<float> speeds = new List<float>();
        bez.Linearize(points, speeds, 4, false);
        Assert.Equal(4, points.Count);
        Near(bez.Evaluate4(0.75f), points[3]);
        bez.Linearize(points, speeds, 4, true);
        Assert.Equal(9, points.Count);
        Near(new Vector3(3, 0, 0), points[8]);
        Assert.Equal(2f, speeds[8], 4);
    }

    [Fact]
    public void BezierCurveSamplesItsSegmentsWithoutTheLastPoint()
    {
        BezierCurve bc = new BezierCurve();
        bc.AddPoint(new Vector3(0, 0, 0), new Vector3(1, 0, 0), 2f);
        bc.AddPoint(new Vector3(3, 0, 0), new Vector3(1, 0, 0), 4f);
        bc.AddPoint(new Vector3(6, 0, 0), new Vector3(1, 0, 0), 4f);
        bc.Prepare();

        List<Vector3> points = new List<Vector3>();
        List<float> speeds = new List<float>();
        bc.Linearize(points, speeds, 0.25f);

        Assert.Equal(8, points.Count);
        Near(new Vector3(0.75f, 0, 0), points[1]);
        Near(new Vector3(5.25f, 0, 0), points[7]);
        // The inner control points take the average speed: 2 3 3 4 in the first segment.
        Assert.Equal(new float[] { 2f, 3f, 4f }, new float[] { speeds[0], speeds[2], speeds[4] });

        LinearCurve curve = new LinearCurve();
        curve.Init(bc, 0.25f);
        Assert.Equal(4f, curve.GetMaxSpeed(), 4);
        // The first segment takes its length at its start point's speed.
        Near(new Vector3(0.375f, 0, 0), curve.GetPosition(0.1875f));
    }

    [Fact]
    public void LinearCurveGivesPositionsSpeedsAndTotals()
    {
        LinearCurve curve = Line(new Vector3(0, 0, 0), new Vector3(10, 0, 0), 5f);

        Assert.Equal(9f, curve.GetTotalLength(), 3);
        Assert.Equal(1.8f, curve.GetTotalTime(), 3);
        Near(new Vector3(3.5f, 0, 0), curve.GetPosition(0.7f));
        Near(new Vector3(9, 0, 0), curve.GetPosition(5f));
        Near(new Vector3(5, 0, 0), curve.GetSpeed3At(0.5f));
        Near(new Vector3(5, 0, 0), curve.GetSpeed3At(5f));

        // A first segment of no length takes no time.
        BezierCurve bc = new BezierCurve();
        bc.AddPoint(Vector3.zero, Vector3.zero, 3f);
        bc.AddPoint(Vector3.zero, Vector3.zero, 3f);
        bc.AddPoint(new Vector3(3, 0, 0), Vector3.zero, 3f);
        bc.Prepare();
        LinearCurve bent = new LinearCurve();
        bent.Init(bc, 0.25f);
        Near(Vector3.zero, bent.GetPosition(0f));
        Near(new Vector3(1.5f, 0, 0), bent.GetPosition(0.5f));
        Near(new Vector3(3, 0, 0), bent.GetSpeed3At(0f));
    }

    [Fact]
    public void CollidingFindsContactsInTime()
    {
        LinearCurve across = Line(new Vector3(-5, 0, 0), new Vector3(5, 0, 0), 5f);
        LinearCurve up = Line(new Vector3(0, -10, 0), new Vector3(0, 10, 0), 5f);
        LinearCurve apart = Line(new Vector3(-5, 5, 0), new Vector3(5, 5, 0), 5f);

        // up reaches the crossing 1 s after across: only a later start of across meets it.
        Assert.False(LinearCurve.Colliding(across, 0f, 0.5f, up, 0f, 0.5f));
        Assert.True(LinearCurve.Colliding(across, 1f, 0.5f, up, 0f, 0.5f));
        Assert.False(LinearCurve.Colliding(across, 0f, 0.5f, apart, 0f, 0.5f));
        Assert.True(LinearCurve.Colliding(across, 0f, 3f, apart, 0f, 3f));
    }

    [Fact]
    public void IntersectLines2MeetsBothLines()
    {
        Near(new Vector2(2, 2), ASMathf.IntersectLines2(new Vector2(0, 0), new Vector2(1, 1), new Vector2(2, 0), new Vector2(0, 1)));
        Near(new Vector2(3, 0), ASMathf.IntersectLines2(new Vector2(1, 0), new Vector2(2, 0), new Vector2(0, 3), new Vector2(1, -1)));
    }

    [Fact]
    public void SetMatrixTurnsAboutAViewportPointAndShifts()
    {
        Start(true);
        EngineLoop.Frame();
        TargetScript.FruitSetup fs = new TargetScript.FruitSetup();

        // The view is 16.67 x 10 about the origin: viewport (1, 0.5) is (8.33, 0).
        fs.SetMatrix(0f, 0f, 180f, 1f, 0.5f);
        Near(new Vector3(50f / 3f, 1, 0), fs.mCurveMatrix.MultiplyPoint(new Vector3(0, -1, 0)));
        fs.SetMatrix(0.5f, 0.1f, 90f, 0.5f, 0.5f);
        Near(new Vector3(25f / 3f, 2, 0), fs.mCurveMatrix.MultiplyPoint(new Vector3(1, 0, 0)));
    }
}

public class HighScoreTests : GameTest
{
    [Fact]
    public void DefaultTableTakesOnlyScoresAboveTheLowest()
    {
        LocalHighScore table = new LocalHighScore(MainScript.HighscoreSinglePlayer);

        Assert.Equal("1.\n2.\n3.\n4.\n5.", table.GetPlacements());
        Assert.Equal("Charles\nAlan\nKonrad\nJohn\nSteve", table.GetNames());
        Assert.Equal("300\n200\n150\n75\n50", table.GetScores());
        Assert.True(table.IsScoreHighEnough(51));
        Assert.False(table.IsScoreHighEnough(50));
    }

    [Fact]
    public void AddedScoresAreStoredInTieOrder()
    {
        LocalHighScore table = new LocalHighScore(MainScript.HighscoreSinglePlayer);
        table.mPlayerName = "Ada";
        table.AddScore(150);
        // 60 beats only Steve, who is no longer listed.
        Assert.False(table.IsScoreHighEnough(60));

        LocalHighScore read = new LocalHighScore(MainScript.HighscoreSinglePlayer);
        Assert.Equal("Ada", read.mPlayerName);
        Assert.Equal("Charles\nAlan\nKonrad\nAda\nJohn", read.GetNames());
        read.mPlayerName = "Bob\nBy";
        read.AddScore(150);

        read = new LocalHighScore(MainScript.HighscoreSinglePlayer);
        Assert.Equal("Charles\nAlan\nKonrad\nAda\nBob By", read.GetNames());
        Assert.Equal("300\n200\n150\n150\n150", read.GetScores());
        Assert.Equal("Charles\nAlan\nKonrad\nJohn\nSteve", new LocalHighScore("Other").GetNames());
    }
}
