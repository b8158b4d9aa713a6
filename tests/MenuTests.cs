using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void StartShowsTheMenuAndAsksForAnInterstitialAtMostEvery50Seconds()
    {
        // Reset then 51 seconds of engine time, so the 50-second interstitial window has already
        // passed when Start runs.
        EngineLoop.Reset();
        EngineLoop.Run(51f);
        MainScript main = null;
        string output = Output(() => main = Start());

        Assert.Equal("menu", Application.loadedLevelName);
        Assert.IsType<GCMainMenu>(main.GetGameControl());
        Assert.Contains("button: Play 1 Player", GUI.Shown);
        Assert.Contains("label: Version 0.92", GUI.Shown);
        Assert.Contains("showInterstitialAdUnity", output);

        // Under 50 seconds since the last request, so entering a level asks for no interstitial.
        Assert.DoesNotContain("showInterstitialAdUnity", Output(() => EngineLoop.Click("Play 1 Player")));
        // Another 51 seconds reopens the window for the return to the menu.
        EngineLoop.Run(51f);
        Assert.Contains("showInterstitialAdUnity", Output(() => EngineLoop.Click("Back to Menu")));
    }

    [Fact]
    public void SoundAndMusicButtonsFlipTheStoredSetting()
    {
        Start();
        // Buttons are labelled with the current state, so clicking "Sound On" turns sound off.
        Assert.True(EngineLoop.Click("Sound On"));
        Assert.True(EngineLoop.Click("Music On"));

        Assert.False(MainScript.GetPlaySound());
        Assert.True(GameObject.Find("shortmenu").audio.mute);
        Assert.Contains("button: Sound Off", GUI.Shown);

        // A fresh Start reads the stored settings, so "Music Off" shows the earlier click
        // persisted.
        Start();
        Assert.Contains("button: Music Off", GUI.Shown);
        Assert.True(EngineLoop.Click("Sound Off"));
        Assert.True(MainScript.GetPlaySound());
        Assert.True(EngineLoop.Click("Music Off"));
        Assert.False(GameObject.Find("shortmenu").audio.mute);
    }

    [Fact]
    public void MusicStartsMutedWhenItIsOff()
    {
        Start();
        Assert.False(GameObject.Find("Music").audio.mute);

        PlayerPrefs.SetInt("PlayMusic", 0);
        Start();
        Assert.True(GameObject.Find("Music").audio.mute);
        // The shortmenu mute is checked only after one frame has run.
        EngineLoop.Frame();
        Assert.True(GameObject.Find("shortmenu").audio.mute);
    }

    [Fact]
    public void PlayButtonsStartTheLevelForThePlayersAndTheMenuComesBack()
    {
        MainScript main = Start();
        Assert.True(EngineLoop.Click("Play 1 Player"));
        Assert.Equal("game", Application.loadedLevelName);
        Assert.IsType<GCPlaying>(main.GetGameControl());
        Assert.IsType<SinglePlayer2>(Level);
        Assert.Contains("label: > Player 1: 0 Lives: 3", GUI.Shown);

        Assert.True(EngineLoop.Click("Back to Menu"));
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.IsType<GCMainMenu>(main.GetGameControl());
        Assert.Null(GameObject.Find("LevelScript"));

        Assert.True(EngineLoop.Click("Play 3 Players"));
        Assert.IsType<TwoPlayerVersus2>(Level);
        Assert.Equal(3, Level.GetPlayerCount());
    }

    [Fact]
    public void TestStartPlaysFourPlayersWithoutReadingThePrefs()
    {
        Start();
        EngineLoop.Click("Sound On");
        // Stored prefs now say sound on, but the test start must ignore them and keep sound off.
        PlayerPrefs.SetInt("PlaySound", 1);

        MainScript main = Start(true);
        // The level for the test start is checked only after one frame.
        EngineLoop.Frame();
        Assert.Equal("game", Application.loadedLevelName);
        Assert.IsType<GCPlaying>(main.GetGameControl());
        Assert.Equal(4, Level.GetPlayerCount());
        Assert.False(MainScript.GetPlaySound());
    }

    [Fact]
    public void SoundsPlayOnlyWithSoundOn()
    {
        MainScript main = Start();
        Assert.Contains("sound: squash5 at (1.0, 2.0, 0.0)", Output(() => MainScript.PlaySquash(new Vector3(1, 2, 0))));
        Assert.Contains("sound: bing at (1.0, 2.0, 0.0)", Output(() => MainScript.PlaySpecialPoints(new Vector3(1, 2, 0))));

        main.SetSound(false);
        Assert.Empty(Output(() => MainScript.PlaySquash(Vector3.zero)));
        Assert.Empty(Output(() => MainScript.PlaySpecialPoints(Vector3.zero)));
    }

    [Fact]
    public void AndroidCallsReachTheActivity()
    {
        Start();
        string output = Output(() => EngineLoop.Click("Remove Ads"));
        Assert.Contains("activity: removeAds() -> ", output);
        Assert.Contains("billing: purchase request", output);
        // A purchase request alone leaves the button shown and ShowRemoveAds true.
        Assert.Contains("button: Remove Ads", GUI.Shown);
        Assert.True(MainScript.ShowRemoveAds());

        Assert.Contains("activity: trackEvent(game, start, level 1, 4) -> ", Output(() => MainScript.TrackEvent("game", "start", "level 1", 4)));
        Assert.Contains("activity: openMarketLinkUnity(", Output(MainScript.LinkToAction424));
        Assert.Equal(0, MainScript.HasMultiTouch());
        // The version code must match the major version of the entry assembly.
        Assert.Equal(System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Major, MainScript.GetVersionCode());
        string device = null;
        output = Output(() => device = MainScript.GetDeviceString());
        Assert.NotEmpty(device);
        Assert.Contains("activity: GetDeviceInfo() -> " + device, output);

        // With the activity reporting ads removed, the next menu has no Remove Ads button.
        AndroidJavaObject.sAdsRemoved = true;
        Start();
        Assert.DoesNotContain("button: Remove Ads", GUI.Shown);
    }
}
