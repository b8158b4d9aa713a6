using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base of the levels: each player's score and lives, the slingshot at the bottom centre of
/// the view, and a wave of fruit for the next player with lives left whenever the last wave is
/// over. The level is over when no player has lives left.
/// </summary>
public abstract class LevelBaseScript : MonoBehaviour
{
    public const int Lives = 3;
    public const int FruitPerWave = 2;
    public const int FruitValue = 10;

    /// <summary>
    /// A wave of fruit launched together for one player.
    /// </summary>
    public class FruitGroup
    {
        LevelBaseScript mLevel;
        int mPlayer;

        public FruitGroup(LevelBaseScript level, int player)
        {
            mLevel = level;
            mPlayer = player;
        }

        /// <summary>
        /// A fruit of the wave got away: it costs the player one life.
        /// </summary>
        public void Missed()
        {
            if (mLevel.mLives[mPlayer] > 0)
                mLevel.mLives[mPlayer]--;
        }
    }

    public List<TargetScript> mTargets = new List<TargetScript>();

    int[] mScores;
    int[] mLives;
    int mCurrentPlayer = -1;

    protected void Init(int players)
    {
        mScores = new int[players];
        mLives = new int[players];
        for (int i = 0; i < players; i++)
            mLives[i] = Lives;

        GameObject sling = new GameObject("SlingShot");
        sling.transform.position = PlayerScript.ViewPort2GamePlane(new Vector3(0.5f, 0.1f, 0f));
        sling.transform.localScale = Vector3.one * GetScale();
        sling.AddComponent<PlayerScript>();
    }

    /// <summary>
    /// Gives the fruit its path.
    /// </summary>
    protected abstract void SetupPath(TargetScript.FruitSetup fs);

    void Update()
    {
        if (mTargets.Count > 0 || IsOver())
            return;

        do
        {
            mCurrentPlayer = (mCurrentPlayer + 1) % mLives.Length;
        } while (mLives[mCurrentPlayer] == 0);

        FruitGroup group = new FruitGroup(this, mCurrentPlayer);
        for (int i = 0; i < FruitPerWave; i++)
        {
            TargetScript.FruitSetup fs = new TargetScript.FruitSetup();
            fs.mFruit = FruitList.RandomFruit();
            fs.mValue = FruitValue;
            fs.mGroup = group;
            fs.mInitRotation = TargetScript.FruitSetup.RandomRotation();
            fs.mAngularVel = TargetScript.FruitSetup.RandomAxis();
            SetupPath(fs);

            GameObject go = new GameObject(fs.mFruit.ToString());
            go.AddComponent<Rigidbody>();
            go.AddComponent<TargetScript>().DoSetup(this, fs);
        }
    }

    protected float GetViewHeight()
    {
        return (PlayerScript.ViewPort2GamePlane(new Vector3(0f, 1f, 0f)) - PlayerScript.ViewPort2GamePlane(Vector3.zero)).magnitude;
    }

    public float GetScale()
    {
        return GetViewHeight() * 0.1f;
    }

    public void TargetHit(int value)
    {
        mScores[mCurrentPlayer] += value;
    }

    public int GetPlayerCount()
    {
        return mScores.Length;
    }

    public int GetCurrentPlayer()
    {
        return mCurrentPlayer;
    }

    public int GetScore(int player)
    {
        return mScores[player];
    }

    public int GetLives(int player)
    {
        return mLives[player];
    }

    public bool IsOver()
    {
        foreach (int lives in mLives)
        {
            if (lives > 0)
                return false;
        }
        return true;
    }

    /// <summary>
    /// The player with the highest score; the first of them on a tie.
    /// </summary>
    public int GetWinner()
    {
        int winner = 0;
        for (int i = 1; i < mScores.Length; i++)
        {
            if (mScores[i] > mScores[winner])
                winner = i;
        }
        return winner;
    }
}
