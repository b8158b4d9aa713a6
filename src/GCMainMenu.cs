using UnityEngine;

/// <summary>
/// The main menu: play for 1 to 4 players, the sound and music settings, the remove-ads offer
/// and the single-player high-score table.
/// </summary>
public class GCMainMenu : GameControl
{
    LocalHighScore mHighScore = new LocalHighScore(MainScript.HighscoreSinglePlayer);
    // Asked once, not every frame, since each question goes to the Android activity.
    bool mShowRemoveAds = MainScript.ShowRemoveAds();

    public override void DoGui(MainScript main)
    {
        for (int i = 1; i <= 4; i++)
        {
            if (GUI.Button(new Rect(20, 20 + 60 * (i - 1), 200, 50), "Play " + i + (i == 1 ? " Player" : " Players")))
            {
                main.SetPlayerCount(i);
                main.SetGameControl(new GCPlaying());
                Application.LoadLevel("game");
            }
        }

        if (GUI.Button(new Rect(20, 270, 200, 50), "Sound " + (MainScript.GetPlaySound() ? "On" : "Off")))
            main.SetSound(!MainScript.GetPlaySound());

        if (GUI.Button(new Rect(20, 330, 200, 50), "Music " + (MainScript.GetPlayMusic() ? "On" : "Off")))
            main.SetMusic(!MainScript.GetPlayMusic());

        if (mShowRemoveAds && GUI.Button(new Rect(20, 390, 200, 50), "Remove Ads"))
        {
            MainScript.RemoveAds();
            mShowRemoveAds = MainScript.ShowRemoveAds();
        }

        GUI.Label(new Rect(400, 20, 300, 30), "High Scores");
        GUI.Label(new Rect(400, 60, 40, 150), mHighScore.GetPlacements());
        GUI.Label(new Rect(440, 60, 200, 150), mHighScore.GetNames());
        GUI.Label(new Rect(640, 60, 100, 150), mHighScore.GetScores());
        GUI.Label(new Rect(400, 440, 300, 30), "Version " + MainScript.VersionString);
    }
}
