/*
 * Persistent controller that survives scene loads, holding the session settings (player count,
 * game mode, online flag) and a current GameControl state that it updates each frame and draws on
 * each GUI pass. Start either jumps straight into the game scene for testing or loads the menu
 * with saved sound settings, and each time the game scene loads it adds a single-player or versus
 * component depending on player count. Static helpers play clips only when sound is on and call
 * named methods on the Android activity through JNI, returning a fixed value or doing nothing in
 * the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainScript : MonoBehaviour {

    public bool mTestStart = false;

    public enum GameMode
    {
        Eat,
        Slice,
    }

    public const string HighscoreSinglePlayer = "HighscoreSinglePlayer";


    /// <summary>
    /// These flags are static so other scripts can read them through the static getters; they stay
    /// false until Start reads PlayerPrefs.
    /// </summary>
    static bool mPlayMusic = false;
    static bool mPlaySound = false;

    int mPlayerCount;
    GameMode mGameMode;
    bool mOnline;

    GameControl mControl;
    GameControl mState;
        
    static List<AudioClip> mSquashs;
    static AudioClip mSpecialClip;

    public const string VersionString = "0.92";
    static float LastInterstitialTime = 0f;

    void Awake()
    {
        GUICreator.Init();
        
        mPlayerCount = 1;
        mOnline = true;

        // populate effects
        mSquashs = new List<AudioClip>();
        // PlaySquash picks at random from this list, which here holds one clip.
        mSquashs.Add((AudioClip) Resources.Load("sounds/squash5"));

        mSpecialClip = (AudioClip) Resources.Load("sounds/bing");

        // Keeping this object across LoadLevel preserves the state and lets OnLevelWasLoaded run
        // for each new scene.
        DontDestroyOnLoad(this.gameObject);
        
        // if menu music is playing, then dont destroy it
        GameObject shortmusic = GameObject.Find("Music");
        // A Music object, if present, is kept too so its playback carries across scene loads.
        if (shortmusic != null)
            DontDestroyOnLoad(shortmusic);
      



    }

    public static void PlaySpecialPoints(Vector3 pos)
    {
        if (GetPlaySound())
            AudioSource.PlayClipAtPoint(mSpecialClip, pos, 1);
    }
        

    public static void PlaySquash(Vector3 pos)
    {
        if (GetPlaySound())
        {
            // Random.value can be exactly 1, which would index one past the end, so Min clamps it;
            // with three clips, 1.0 gives 3, clamped to 2.
            int r = Mathf.Min((int)(Random.value * mSquashs.Count), mSquashs.Count - 1);
            AudioSource.PlayClipAtPoint(mSquashs[r], pos, 1);
        }
    }
    
    public int GetPlayerCount()
    {
        return mPlayerCount;
    }

    public bool GetIsOnline()
    {
        return mOnline;
    }

    // Use this for initialization
    void Start()
    {
        // The test path skips the menu: offline, four players, in the playing state.
        if (mTestStart)
        {
            mOnline = false;
            SetGameControl(new GCPlaying());
            mPlayerCount = 4;
            Application.LoadLevel("game");
        }
        else
        {
            // A default of 1 means sound and music are on when nothing is saved.
            mPlaySound = PlayerPrefs.GetInt("PlaySound", 1) == 1;
            mPlayMusic = PlayerPrefs.GetInt("PlayMusic", 1) == 1;
            
            SetGameControl(new GCMainMenu());
            Application.LoadLevel("menu");
        }
    }

    void OnLevelWasLoaded(int levelid)
    {
        // A new LevelScript object is created per game load; a player count of 1 gets
        // SinglePlayer2, and any other count gets TwoPlayerVersus2.
        if (Application.loadedLevelName == "game")
        {
            GameObject go = new GameObject("LevelScript");

            if (mPlayerCount == 1)
            {
                go.AddComponent<SinglePlayer2>();
            }
            else
            {
                go.AddComponent<TwoPlayerVersus2>();
            }
        }

        // Every scene load asks for an interstitial; ShowInterstitial itself limits how often one
        // is shown.
        ShowInterstitial();
    }

    // Update is called once per frame
    void Update()
    {
        if (mControl != null)
        {
            // The state gets this script so it can change settings or swap in the next state.
            mControl.Update(this);
        }
    }



    public GameMode GetGameMode()
    {
        return mGameMode;
    }

    public void SetGameMode(GameMode gamemode)
    {
        mGameMode = gamemode;
    }

    public void SetPlayerCount(int playercount)
    {
        mPlayerCount = playercount;
    }

    public void SetOnlineMode(bool onlinemode)
    {
        this.mOnline = onlinemode;
    }


    public void QuitPlaying()
    {
        Application.LoadLevel("menu");
        SetGameControl(new GCMainMenu());

    }

    public GameControl GetGameControl()
    {
        return mControl;
    }

    public void SetGameControl(GameControl gc)
    {
        mControl = gc;
    }

    void OnGUI()
    {
        GUICreator.StartGUI();

        // Each GUI pass draws the current state between StartGUI and FinishGUI, then advances that
        // state's mTime by the frame delta.
        mControl.DoGui(this);
        GUICreator.FinishGUI();

        mControl.mTime += Time.deltaTime;

    }

    public void SetSound(bool on)
    {
        mPlaySound = on;
        // Saved as 1 or 0 to match how Start reads it back.
        PlayerPrefs.SetInt("PlaySound", on ? 1 : 0);
    }

    public void SetMusic(bool on)
    {
        mPlayMusic = on;
        PlayerPrefs.SetInt("PlayMusic", on ? 1 : 0);

        // Music is muted through the AudioSource of a scene object named shortmenu.
        GameObject.Find("shortmenu").GetComponent<AudioSource>().mute = !on;
    }

    public static bool GetPlaySound()
    {
        return mPlaySound;
    }

    public static bool GetPlayMusic()
    {
        return mPlayMusic;
    }

    public static bool ShowRemoveAds()
    {
        // The editor has no Android activity, so false is returned without a JNI call.
        if (Application.isEditor)
            return false;

        // Each Android helper fetches the activity from UnityPlayer's static currentActivity field
        // and calls a Java method on it by name.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (currentActivity == null)
            return false;

        return currentActivity.Call<bool>("showRemoveAds");
    }

    public static void RemoveAds()
    {
        if (Application.isEditor)
            return;

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (currentActivity != null)
            currentActivity.Call("removeAds");

    }

    public static string GetDeviceString()
    {
        if (Application.isEditor)
            return string.Empty;
        
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        string res = string.Empty;

        if (currentActivity != null)
            res = currentActivity.Call<string>("GetDeviceInfo");

        return res;
    }

    public static void LinkToAction424()
    {
        if (Application.isEditor)
            return;

        
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (currentActivity != null)
            currentActivity.Call("openMarketLinkUnity", new object[] { "com.calnevio.action424" } );
    }

    public static int HasMultiTouch()
    {
        // The editor reports 1; on device the Java method's integer result is passed through.
        if (Application.isEditor)
            return 1;

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        return currentActivity.Call<int>("HasMultiTouch");
    }

    public static void ShowInterstitial()
    {
        if (Application.isEditor)
            return;

        float current = Time.realtimeSinceStartup;

        // Shows on the first call or when more than 50 seconds of real time have passed; for
        // example, shown at 10 s, a load at 40 s is skipped and one at 61 s shows.
        if (LastInterstitialTime == 0f || (current - LastInterstitialTime) > 50f)
        {

            // The timestamp is updated before the call, so the wait is counted even when no
            // activity is available.
            LastInterstitialTime = current;
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        
            if (currentActivity!=null)
                currentActivity.Call("showInterstitialAdUnity");
        }
    }

    public static int GetVersionCode()
    {
        if (Application.isEditor)
            return 66;

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        int res = 0 ;

        if (currentActivity != null)
            res = currentActivity.Call<int>("getVersionCode");

        return res;
    }

    /// <summary>
    /// The four values are passed unchanged to the activity's trackEvent method.
    /// </summary>
    public static void TrackEvent(string category, string action, string label, int value)
    {
        if (Application.isEditor)
            return;

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (currentActivity != null)
            currentActivity.Call("trackEvent", category, action, label, value);
    }

}
