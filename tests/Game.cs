using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one shared game: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test begins with no stored prefs and unpaid billing.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        File.Delete(PlayerPrefs.FilePath);
        AndroidJavaObject.sAdsRemoved = false;
    }

    /// <summary>A new start of the game by the Player, and its first frame.</summary>
    protected static MainScript Start(bool test = false)
    {
        MainScript main = Player.Start(test);
        EngineLoop.Frame();
        return main;
    }

    protected static LevelBaseScript Play(string button)
    {
        Start();
        Assert.True(EngineLoop.Click(button));
        return Level;
    }

    protected static LevelBaseScript Level
    {
        get { return GameObject.Find("LevelScript").GetComponent<LevelBaseScript>(); }
    }

    /// <summary>A straight curve at one speed.</summary>
    protected static LinearCurve Line(Vector3 from, Vector3 to, float speed)
    {
        BezierCurve bc = new BezierCurve();
        bc.AddPoint(from, (to - from) / 3f, speed);
        bc.AddPoint(to, (to - from) / 3f, speed);
        bc.Prepare();
        LinearCurve curve = new LinearCurve();
        curve.Init(bc, 0.1f);
        return curve;
    }

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", got " + actual);
    }
}
