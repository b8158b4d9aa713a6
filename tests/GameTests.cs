using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
    static Vector3 CurvePosition(TargetScript target)
    {
        float start;
        LinearCurve curve = target.GetLinearCurve(out start);
        return curve.GetPosition(Time.fixedTime - start);
    }

    static void RunUntil(System.Func<bool> done)
    {
        for (int i = 0; i < 60 * 60 && !done(); i++)
            EngineLoop.Frame();
        Assert.True(done());
    }

    [Fact]
    public void SinglePlayerFruitFollowTheirCurves()
    {
        LevelBaseScript level = Play("Play 1 Player");
        EngineLoop.Run(1f);

        Assert.Equal(LevelBaseScript.FruitPerWave, level.mTargets.Count);
        foreach (TargetScript target in level.mTargets)
            Near(CurvePosition(target), target.transform.position);
    }

    [Fact]
    public void FruitLeftAloneAreMissedAtTheirCurvesEndUntilTheGameIsOver()
    {
        LevelBaseScript level = Play("Play 1 Player");
        List<TargetScript> wave = new List<TargetScript>(level.mTargets);
        TargetScript first = wave[0];
        float start;
        float end = first.GetLinearCurve(out start).GetTotalTime() + start;

        RunUntil(() => !level.mTargets.Contains(first));
        Assert.InRange(Time.fixedTime - end, 0f, 0.05f);
        Assert.Equal(LevelBaseScript.Lives - wave.FindAll(t => !level.mTargets.Contains(t)).Count, level.GetLives(0));

        RunUntil(level.IsOver);
        Assert.Equal(0, level.GetLives(0));
        EngineLoop.Frame();
        Assert.Contains("label: Game over. Score: 0", GUI.Shown);
    }

    [Fact]
    public void AHighEnoughScoreEntersTheTable()
    {
        LevelBaseScript level = Play("Play 1 Player");
        level.TargetHit(60);
        RunUntil(level.IsOver);

        EngineLoop.Type("Ada");
        Assert.Contains("label: New high score: 60. Your name:", GUI.Shown);
        Assert.True(EngineLoop.Click("Add Score"));
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.Contains("label: Charles\nAlan\nKonrad\nJohn\nAda", GUI.Shown);
    }

    [Fact]
    public void TheSlingshotFiresAtAFruitThatScoresWithASquash()
    {
        LevelBaseScript level = Play("Play 1 Player");
        EngineLoop.Run(2f);
        Vector3 sling = GameObject.Find("SlingShot").transform.position;
        // A drag that starts far from the sling fires nothing.
        EngineLoop.Drag(new Vector2(0.9f, 0.9f), new Vector2(0.5f, 0f));
        Assert.Null(GameObject.Find("Projectile"));

        // Aim where the fruit will be in 0.5 s: the pull is a tenth of the velocity.
        TargetScript target = level.mTargets[0];
        float start;
        target.GetLinearCurve(out start);
        Vector3 aim = target.GetCurvePosition(Time.fixedTime - start + 0.55f);
        Vector3 release = Camera.main.WorldToViewportPoint(sling - (aim - sling) / 5f);
        string output = Output(() => EngineLoop.Drag(new Vector2(0.5f, 0.1f), release));

        WeaponScript weapon = GameObject.Find("Projectile").GetComponent<WeaponScript>();
        float fired = weapon.mFireTime;
        EngineLoop.Drag(new Vector2(0.5f, 0.1f), new Vector2(0.5f, 0f));
        Assert.Equal(fired, weapon.mFireTime);

        output += Output(() => RunUntil(() => level.GetScore(0) > 0));
        Assert.Equal(LevelBaseScript.FruitValue, level.GetScore(0));
        Assert.Equal(LevelBaseScript.Lives, level.GetLives(0));
        Assert.Single(level.mTargets);
        Assert.Contains("sound: squash5", output);

        RunUntil(weapon.IsReady);
        Assert.InRange(Time.fixedTime - fired, 3f, 3.05f);
    }

    [Fact]
    public void AFruitBlendsBackOntoItsCurveAfterAContact()
    {
        LevelBaseScript level = Play("Play 1 Player");
        EngineLoop.Run(0.2f);
        // Alone, so that no other fruit touches it.
        level.mTargets[1].Destroy();
        TargetScript target = level.mTargets[0];
        GameObject rock = new GameObject("Rock");
        rock.AddComponent<Rigidbody>();
        rock.transform.position = target.transform.position;
        EngineLoop.Run(0.05f);
        Object.Destroy(rock);
        target.rigidbody.velocity = new Vector3(0f, 5f, 0f);

        // Free for 0.3 s, then on its curve again 1.5 s later.
        EngineLoop.Run(0.25f);
        Assert.True(Vector3.Distance(CurvePosition(target), target.transform.position) > 1f);
        EngineLoop.Run(1f);
        Assert.True(Vector3.Distance(CurvePosition(target), target.transform.position) > 0.01f);
        EngineLoop.Run(0.6f);
        Near(CurvePosition(target), target.transform.position);
    }

    [Fact]
    public void AFasterTurnedFruitKeepsItsCurvesVelocityThroughAContact()
    {
        LevelBaseScript level = Play("Play 1 Player");
        TargetScript.FruitSetup fs = new TargetScript.FruitSetup();
        fs.mCurve = Line(new Vector3(-8, 0, 0), new Vector3(12, 0, 0), 2.5f);
        // Twice as fast and turned a quarter: the straight path runs up at 5 a second.
        fs.mSpeedMul = 2f;
        fs.SetMatrix(0f, 0f, 90f, 0.5f, 0.5f);
        GameObject go = new GameObject("Turned");
        go.AddComponent<Rigidbody>();
        TargetScript target = go.AddComponent<TargetScript>();
        target.DoSetup(level, fs);
        level.mTargets[1].Destroy();
        level.mTargets[0].Destroy();
        GameObject rock = new GameObject("Rock");
        rock.AddComponent<Rigidbody>();
        rock.transform.position = target.transform.position;
        EngineLoop.Run(0.05f);
        Object.Destroy(rock);

        // Blending back from here on, with no jerk where the blend ends 1.8 s after the contact.
        EngineLoop.Run(0.5f);
        for (int i = 0; i < 100; i++)
        {
            EngineLoop.Frame();
            Near(new Vector3(0f, 5f, 0f), target.rigidbody.velocity, 0.2f);
        }
    }

    [Fact]
    public void VersusPlayersTakeTurnsUntilTheHighestScoreWins()
    {
        LevelBaseScript level = Play("Play 2 Players");
        List<TargetScript> wave = new List<TargetScript>(level.mTargets);
        Assert.Null(wave[0].GetLinearCurve(out float start));
        Assert.Equal(0, level.GetCurrentPlayer());

        // Each thrown fruit rises into the view and is missed once it falls out of it.
        float lastHeight = 0f;
        RunUntil(() =>
        {
            foreach (TargetScript t in wave)
                if (level.mTargets.Contains(t))
                    lastHeight = Camera.main.WorldToViewportPoint(t.transform.position).y;
            return level.GetCurrentPlayer() == 1;
        });
        Assert.True(lastHeight < -0.07f);
        Assert.Equal(LevelBaseScript.Lives - LevelBaseScript.FruitPerWave, level.GetLives(0));
        Assert.Equal(LevelBaseScript.Lives, level.GetLives(1));

        level.TargetHit(10);
        RunUntil(level.IsOver);
        Assert.Equal(new int[] { 0, 10 }, new int[] { level.GetScore(0), level.GetScore(1) });
        EngineLoop.Frame();
        Assert.Contains("label: Player 2 wins!", GUI.Shown);
    }

    [Fact]
    public void PlantsSwayAboutTheirStartingRotation()
    {
        Play("Play 1 Player");
        Transform plant = GameObject.Find("Plant").transform;
        float largest = 0f;
        for (int i = 0; i < 360; i++)
        {
            EngineLoop.Frame();
            float angle = 2f * (float)System.Math.Acos(System.Math.Min(1f, System.Math.Abs(plant.rotation.w))) * 180f / Mathf.PI;
            Assert.InRange(angle, 0f, 8.01f);
            largest = Mathf.Max(largest, angle);
        }
        Assert.True(largest > 4f);
    }
}
