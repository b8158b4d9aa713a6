/*
 * Keeps a named table of top scores in PlayerPrefs under keys built from ScoreList_ and the table
 * name. The constructor loads it, and AddScore appends an entry, sorts and stores at once, while
 * three getters build newline-joined columns of placements, names and scores for display. A
 * counter stamped on each entry orders equal scores, and although the in-memory list can grow past
 * five, only the first five are shown, tested or saved.
 */
using System.Collections.Generic;
using UnityEngine;


public class LocalHighScore
{
    const int MaxHighScores = 5;

    string mName;
    int mScoreID;
    public string mPlayerName;

    public LocalHighScore(string name)
    {
        mName = name;
        mPlayerName = "Player";
        Load();
    }

    public class ScoreEntry
    {
        public string mPlayerName;
        public int mScoreID;
        public int mScore;
    }

    List<ScoreEntry> mScores;


    /// <summary>
    /// Qualifies while fewer than five scores exist, or when a shown score is strictly lower; with
    /// the defaults 300 to 50, a 50 fails and a 51 qualifies.
    /// </summary>
    public bool IsScoreHighEnough(int score)
    {
        if (mScores.Count < MaxHighScores)
            return true;

        for (int i = 0; i < GetSize(); i++)
        {
            if (mScores[i].mScore < score)
                return true;
        }

        return false;
    }

    public void AddScore(int score)
    {
        ScoreEntry se = new ScoreEntry();

        se.mPlayerName = mPlayerName;
        se.mScore = score;
        // The entry gets the current counter and the counter then rises; Store saves it so later
        // sessions continue from there.
        se.mScoreID = mScoreID++;

        mScores.Add(se);

        Sort();

        Store();
    }

    public int GetSize()
    {
        return Mathf.Min(mScores.Count, MaxHighScores);
    }

    public string GetPlacements()
    {
        string res = string.Empty;

        for (int i = 0; i < GetSize() ; i++)
        {
            // The first row has no leading newline, so three entries give "1.\n2.\n3.".
            if (i == 0)
                res = string.Empty + (i + 1) + ".";
            else
                res += "\n" + (i + 1) + ".";
        }

        return res;
    }

    public string GetNames()
    {
        string res = string.Empty;

        for (int i = 0; i < GetSize(); i++)
        {
            if (i == 0)
                res = string.Empty + GetPlayerName(i);
            else
                res += "\n" + GetPlayerName(i);
        }

        return res;
    }

    public string GetScores()
    {
        string res = string.Empty;

        for (int i = 0; i < GetSize(); i++)
        {
            if (i == 0)
                res = string.Empty + mScores[i].mScore;
            else
                res += "\n" + mScores[i].mScore;
        }

        return res;
    }

    string GetPlayerName(int id)
    {
        // Newlines in a name are replaced so each name stays on one row beside its placement and
        // score.
        return mScores[id].mPlayerName.Replace("\n", " ");
    }

    void Sort()
    {
        mScores.Sort((ScoreEntry s1, ScoreEntry s2) =>
            {
                // Higher scores come first, and for equal scores the lower ID, meaning the earlier
                // entry, comes first.
                if (s1.mScore > s2.mScore ||
                    (s1.mScore == s2.mScore && s1.mScoreID < s2.mScoreID))
                    return -1;

                return 1;
            });
    }


    public void Store()
    {

        // Only the first five sorted entries are written, and the stored count tells Load how many
        // indexed keys to read back.
        int store_size = Mathf.Min(mScores.Count, MaxHighScores);

        PlayerPrefs.SetInt("ScoreList_" + mName + "_ScoreID", mScoreID);
        PlayerPrefs.SetInt("ScoreList_" + mName + "_ScoreEntries", store_size);
        PlayerPrefs.SetString("ScoreList_" + mName + "_PlayerName", mPlayerName);

        for (int i = 0; i < store_size; i++)
        {
            ScoreEntry se = mScores[i];

            PlayerPrefs.SetString("ScoreList_" + mName + "_PlayerName" + i, se.mPlayerName);
            PlayerPrefs.SetInt("ScoreList_" + mName + "_Score" + i, se.mScore);
            PlayerPrefs.SetInt("ScoreList_" + mName + "_ScoreID" + i, se.mScoreID);
        }
    }

    public void Load()
    {
        mScores = new List<ScoreEntry>();

        // With nothing stored the counter starts at 1, above the ID 0 given to the built-in
        // entries.
        mScoreID = PlayerPrefs.GetInt("ScoreList_" + mName + "_ScoreID", 1);
        mPlayerName= PlayerPrefs.GetString("ScoreList_" + mName + "_PlayerName", "Player");
                
        int score_num = PlayerPrefs.GetInt("ScoreList_" + mName + "_ScoreEntries", 0);

        // A stored count above five is cut down to five.
        score_num = Mathf.Min(score_num, MaxHighScores);

        // With no stored entries, five built-in entries with scores 300, 200, 150, 75 and 50 are
        // used; they reach PlayerPrefs only when Store next runs.
        if (score_num == 0)
        {
            // default scores

            ScoreEntry s1 = new ScoreEntry();
            s1.mPlayerName = "Charles";
            s1.mScore = 300;
            s1.mScoreID = 0;
            mScores.Add(s1);

            s1 = new ScoreEntry();
            s1.mPlayerName = "Alan";
            s1.mScore = 200;
            s1.mScoreID = 0;
            mScores.Add(s1);

            s1 = new ScoreEntry();
            s1.mPlayerName = "Konrad";
            s1.mScore = 150;
            s1.mScoreID = 0;
            mScores.Add(s1);

            s1 = new ScoreEntry();
            s1.mPlayerName = "John";
            s1.mScore = 75;
            s1.mScoreID = 0;
            mScores.Add(s1);

            s1 = new ScoreEntry();
            s1.mPlayerName = "Steve";
            s1.mScore = 50;
            s1.mScoreID = 0;
            mScores.Add(s1);
        }
        else
        {
            for (int i = 0; i < score_num; i++)
            {
                ScoreEntry se = new ScoreEntry();
                // Missing keys read back as PlayerPrefs' defaults, an empty string and 0.
                se.mPlayerName = PlayerPrefs.GetString("ScoreList_" + mName + "_PlayerName" + i);
                se.mScore = PlayerPrefs.GetInt("ScoreList_" + mName + "_Score" + i);
                se.mScoreID = PlayerPrefs.GetInt("ScoreList_" + mName + "_ScoreID" + i);

                mScores.Add(se);
            }
        }
    }

}
