/*
 * Draws the level's on-screen display each GUI pass. It finds the level object and lists each
 * player's score and lives, marking whose turn it is. Once the level is over, it shows the winner,
 * a name entry for a new high score, or the final score. Add Score and Back to Menu both leave
 * through main.QuitPlaying.
 */
using UnityEngine;

/// <summary>
/// The playing screen: the scores and lives of the level on "LevelScript", whose turn it is, and
/// at the end the high-score entry (one player) or the result.
/// </summary>
public class GCPlaying : GameControl
{
    LocalHighScore mHighScore = new LocalHighScore(MainScript.HighscoreSinglePlayer);

    public override void DoGui(MainScript main)
    {
        GameObject go = GameObject.Find("LevelScript");
        // Without a level object nothing is drawn, not even the Back to Menu button.
        if (go == null)
            return;

        LevelBaseScript level = go.GetComponent<LevelBaseScript>();
        for (int i = 0; i < level.GetPlayerCount(); i++)
        {
            string turn = (i == level.GetCurrentPlayer() && !level.IsOver()) ? "> " : string.Empty;
            GUI.Label(new Rect(20 + 190 * i, 10, 180, 30), turn + "Player " + (i + 1) + ": " + level.GetScore(i) + " Lives: " + level.GetLives(i));
        }

        if (level.IsOver())
        {
            int score = level.GetScore(0);
            if (level.GetPlayerCount() > 1)
            {
                GUI.Label(new Rect(300, 150, 300, 30), "Player " + (level.GetWinner() + 1) + " wins!");
            }
            else if (mHighScore.IsScoreHighEnough(score))
            {
                GUI.Label(new Rect(300, 150, 300, 30), "New high score: " + score + ". Your name:");
                mHighScore.mPlayerName = GUI.TextField(new Rect(300, 190, 200, 30), mHighScore.mPlayerName);
                if (GUI.Button(new Rect(300, 230, 200, 50), "Add Score"))
                {
                    mHighScore.AddScore(score);
                    main.QuitPlaying();
                }
                // Returning here hides Back to Menu, so a qualifying score can only leave through
                // Add Score.
                return;
            }
            else
            {
                GUI.Label(new Rect(300, 150, 300, 30), "Game over. Score: " + score);
            }
        }

        if (GUI.Button(new Rect(640, 420, 150, 50), "Back to Menu"))
            main.QuitPlaying();
    }
}
