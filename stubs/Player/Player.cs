// Stand-in for the Unity player (see README.md): it holds the game's scenes in their plainest
// form, starts the first one, runs the frames and reads commands from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// A new start of the game on an 800x480 screen: the first scene, "Main".
    /// </summary>
    public static MainScript Start(bool test)
    {
        Screen.width = 800;
        Screen.height = 480;
        EngineLoop.Reset();
        EngineLoop.SceneNames = new string[] { "Main", "menu", "game" };
        EngineLoop.BuildScene = BuildScene;

        // "Main" comes first, so that MainScript reads the music setting before MuteMusic starts;
        // "Music" is there before MainScript's Awake looks it up.
        GameObject main = new GameObject("Main");
        GameObject music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<MuteMusic>();

        MainScript script = main.AddComponent<MainScript>();
        script.mTestStart = test;
        return script;
    }

    static void BuildScene(string name)
    {
        if (name == "menu")
        {
            GameObject music = new GameObject("shortmenu");
            music.AddComponent<AudioSource>();
            music.AddComponent<MuteMusic>();
        }
        else if (name == "game")
        {
            GameObject camera = new GameObject("Main Camera");
            camera.transform.position = new Vector3(0f, 0f, -10f);
            camera.AddComponent<Camera>();

            GameObject plant = new GameObject("Plant");
            plant.transform.position = PlayerScript.ViewPort2GamePlane(new Vector3(0.1f, 0.2f, 0f));
            plant.AddComponent<PlantMovement>();
        }
    }

    static void Main(string[] args)
    {
        Start(args.Length > 0 && args[0] == "test");
        EngineLoop.Run(0.1f);
        Show();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1] : string.Empty;
            switch (words[0])
            {
                case "wait":
                    EngineLoop.Run(Numbers(rest)[0]);
                    break;
                case "click":
                    if (!EngineLoop.Click(rest))
                        Console.WriteLine("no button shows " + rest);
                    break;
                case "type":
                    EngineLoop.Type(rest);
                    break;
                case "drag":
                    float[] p = Numbers(rest);
                    EngineLoop.Drag(new Vector2(p[0], p[1]), new Vector2(p[2], p[3]));
                    break;
                default:
                    Console.WriteLine("commands: wait S, click TEXT, type TEXT, drag X1 Y1 X2 Y2");
                    continue;
            }
            Show();
        }
    }

    static float[] Numbers(string words)
    {
        return Array.ConvertAll(words.Split(' ', StringSplitOptions.RemoveEmptyEntries), w => float.Parse(w, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// What the screen shows: the GUI of the last frame, and each active object with its
    /// viewport position.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("--- " + Application.loadedLevelName + " at " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + " s");
        foreach (string shown in GUI.Shown)
            Console.WriteLine(shown.Replace("\n", " | "));
        Camera camera = Camera.main;
        foreach (GameObject go in EngineLoop.Objects)
        {
            if (!go.active)
                continue;
            if (camera == null)
            {
                Console.WriteLine(go.name);
                continue;
            }
            Vector3 v = camera.WorldToViewportPoint(go.transform.position);
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at {1:F2} {2:F2}", go.name, v.x, v.y));
        }
    }
}
