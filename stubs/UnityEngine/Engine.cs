// Stand-in for the Unity engine (see README.md): its frame loop, time, input, GUI, levels and prefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Calls the scripts as Unity does, 60 frames a second: Start before a behaviour's first
    /// frame, FixedUpdate and the physics every 0.02 s, then Update and OnGUI; a loaded level at
    /// the end of the frame. Nothing is called on an inactive GameObject.
    /// </summary>
    public static class EngineLoop
    {
        internal static List<GameObject> mObjects = new List<GameObject>();
        internal static string mPendingLevel;
        static HashSet<(GameObject, GameObject)> mContacts = new HashSet<(GameObject, GameObject)>();

        /// <summary>The scenes by index, and what builds each one by name (the player's part).</summary>
        public static string[] SceneNames = new string[0];
        public static Action<string> BuildScene;

        public static IEnumerable<GameObject> Objects { get { return mObjects; } }

        /// <summary>Drops every object, as a new start of the player does; the clock runs on.</summary>
        public static void Reset()
        {
            mObjects.Clear();
            mContacts.Clear();
            mPendingLevel = null;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (GameObject go in mObjects.ToArray())
                foreach (Component c in go.mComponents.ToArray())
                    if (c is MonoBehaviour && go.active && !go.mDestroyed)
                        yield return (MonoBehaviour)c;
        }

        static void SendAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Live())
                b.Send(message, args);
        }

        public static void Frame()
        {
            Time.deltaTime = 1f / 60f;
            // Every frame advances exactly 1/60 s, and realtimeSinceStartup just copies game time,
            // unlike Unity, which measures real elapsed time for both.
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup = Time.time;

            foreach (MonoBehaviour b in Live())
            {
                if (!b.mStarted)
                {
                    b.mStarted = true;
                    b.Send("Start");
                }
            }

            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                Physics();
            }

            SendAll("Update");
            GUI.Shown.Clear();
            // OnGUI runs once a frame here, unlike Unity, which calls it for several events, such
            // as layout and repaint, each frame.
            SendAll("OnGUI");
            Input.mDown = Input.mUp = false;

            if (mPendingLevel != null)
                LoadPendingLevel();
        }

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds; t += 1f / 60f)
                Frame();
        }

        /// <summary>Moves the rigidbodies; two that start to overlap each get OnCollisionEnter.</summary>
        static void Physics()
        {
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject go in mObjects)
                if (go.active && go.rigidbody != null)
                    bodies.Add(go.rigidbody);

            // Bodies move at constant velocity with no gravity, rotation or push-back, unlike
            // Unity, whose rigidbodies fall under gravity by default and are kept apart on
            // contact.
            foreach (Rigidbody b in bodies)
                b.position += b.velocity * Time.fixedDeltaTime;

            HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < bodies.Count; i++)
            {
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    GameObject a = bodies[i].gameObject, b = bodies[j].gameObject;
                    if (Vector3.Distance(a.transform.position, b.transform.position) > Radius(a) + Radius(b))
                        continue;
                    contacts.Add((a, b));
                    if (!mContacts.Contains((a, b)))
                    {
                        Collide(a, b);
                        Collide(b, a);
                    }
                }
            }
            mContacts = contacts;
        }

        /// <summary>
        /// Any object counts as a sphere whose diameter is its largest scale, with no Collider
        /// needed, unlike Unity, which collides only objects that have colliders.
        /// </summary>
        static float Radius(GameObject go)
        {
            Vector3 s = go.transform.localScale;
            return Mathf.Max(s.x, s.y, s.z) * 0.5f;
        }

        static void Collide(GameObject go, GameObject other)
        {
            Collision c = new Collision();
            c.gameObject = other;
            foreach (Component b in go.mComponents.ToArray())
                if (b is MonoBehaviour)
                    b.Send("OnCollisionEnter", c);
        }

        static void LoadPendingLevel()
        {
            string name = mPendingLevel;
            mPendingLevel = null;
            foreach (GameObject go in mObjects.ToArray())
                if (!go.mKept)
                    Object.Destroy(go);
            BuildScene(name);
            Application.loadedLevelName = name;
            SendAll("OnLevelWasLoaded", Array.IndexOf(SceneNames, name));
        }

        /// <summary>Presses the GUI button that shows text; false when no button shows it.</summary>
        public static bool Click(string text)
        {
            GUI.mClick = text;
            Frame();
            bool pressed = GUI.mClick == null;
            GUI.mClick = null;
            Frame();
            return pressed;
        }

        /// <summary>Enters text into the GUI text field.</summary>
        public static void Type(string text)
        {
            GUI.mTyped = text;
            Frame();
            GUI.mTyped = null;
        }

        /// <summary>Presses the mouse at one viewport point and releases it at another.</summary>
        public static void Drag(Vector2 from, Vector2 to)
        {
            Input.mousePosition = new Vector3(from.x * Screen.width, from.y * Screen.height, 0f);
            Input.mDown = true;
            Frame();
            Input.mousePosition = new Vector3(to.x * Screen.width, to.y * Screen.height, 0f);
            Frame();
            Input.mUp = true;
            Frame();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float fixedDeltaTime { get; } = 0.02f;
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static string loadedLevelName { get; internal set; }

        public static void LoadLevel(string name)
        {
            EngineLoop.mPendingLevel = name;
        }
    }

    /// <summary>The player sets the screen's size.</summary>
    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    public static class Input
    {
        internal static bool mDown, mUp;

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// The button argument is ignored, so every button reports the one simulated press, unlike
        /// Unity, which tracks each button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return mDown; }
        public static bool GetMouseButtonUp(int button) { return mUp; }
    }

    /// <summary>Nothing is drawn: Shown lists the labels, buttons and text fields of the last frame.</summary>
    public static class GUI
    {
        internal static string mClick, mTyped;

        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static List<string> Shown = new List<string>();

        public static void Label(Rect r, string text)
        {
            Shown.Add("label: " + text);
        }

        /// <summary>
        /// The rectangle is ignored and a click matches by text alone, unlike Unity, which presses
        /// the button under the mouse pointer.
        /// </summary>
        public static bool Button(Rect r, string text)
        {
            Shown.Add("button: " + text);
            if (text != mClick)
                return false;
            mClick = null;
            return true;
        }

        public static string TextField(Rect r, string text)
        {
            if (mTyped != null)
                text = mTyped;
            Shown.Add("text field: " + text);
            return text;
        }
    }

    /// <summary>Kept in a file beside the running program, so they outlive a restart.</summary>
    public static class PlayerPrefs
    {
        public static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        static Dictionary<string, string> Read()
        {
            if (!File.Exists(FilePath))
                return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Read().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = GetString(key, null);
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
