// Stand-in for Unity (UnityEngine), not Unity: time, input, screen, GUI, scenes, and the frame loop that Unity's part (the example) drives through Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds per frame here; Unity measures the real time of each frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Input
    {
        internal static string[] keys = new string[0];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(string name) => keys.Contains(name);

        public static bool GetKey(KeyCode key) => GetKey(key.ToString().Replace("Arrow", "").ToLower());
    }

    public static class Screen
    {
        /// <summary>
        /// Always 800 by 600 here whatever the window, unlike Unity.
        /// </summary>
        public static int width => 800;

        public static int height => 600;
    }

    public static class Application
    {
        /// <summary>
        /// Only sets Engine.quit, which ends the loop in Program.Run; Unity shuts the player down.
        /// </summary>
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            normal.textColor = other.normal.textColor;
            fontSize = other.fontSize;
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        /// <summary>
        /// Ignores position and style and only records the text for output, where Unity draws it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            Engine.labels.Add(text);
        }
    }

    namespace SceneManagement
    {
        public enum LoadSceneMode { Single }

        public static class SceneManager
        {
            public static void LoadScene(string sceneName, LoadSceneMode mode)
            {
                Engine.sceneToLoad = sceneName;
            }
        }
    }

    // la part de Unity : les scènes par nom, les images, la souris et les touches, ce que le GUI a affiché
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<string> labels = new List<string>();
        public static string scene;
        public static bool quit;
        internal static string sceneToLoad;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // repart de rien, puis charge la scène
        public static void Start(string sceneName)
        {
            objects.Clear();
            touching.Clear();
            sceneToLoad = null;
            quit = false;
            Load(sceneName);
        }

        public static void SetInput(Vector3 mouse, params string[] keys)
        {
            Input.mousePosition = mouse;
            Input.keys = keys;
        }

        public static void RunFrame()
        {
            labels.Clear();
            Phase("Start");
            // Runs exactly once per frame here; Unity may run FixedUpdate zero or several times
            // per frame.
            Phase("FixedUpdate");
            Triggers();
            Phase("Update");
            Phase("LateUpdate");
            Phase("OnGUI");
            if (sceneToLoad != null)
            {
                string sceneName = sceneToLoad;
                sceneToLoad = null;
                Load(sceneName);
            }
        }

        static void Load(string sceneName)
        {
            foreach (GameObject g in objects.Where(g => !g.kept).ToList())
            {
                Object.Destroy(g);
            }
            int count = objects.Count;
            scenes[sceneName]();
            scene = sceneName;
            Awake(objects.Skip(count));
        }

        internal static GameObject Wake(GameObject copy)
        {
            copy.SetActive(true);
            Awake(copy.Tree());
            return copy;
        }

        static void Awake(IEnumerable<GameObject> woken)
        {
            foreach (MonoBehaviour b in Behaviours(woken).Where(b => b.gameObject.activeInHierarchy))
            {
                Send(b, "Awake");
            }
        }

        static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> list) => list.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Send(MonoBehaviour b, string method, params object[] args)
        {
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
        }

        // Start une seule fois, avant les autres messages d'un composant
        static void Phase(string method)
        {
            bool start = method == "Start";
            foreach (MonoBehaviour b in Behaviours(objects))
            {
                if (b.gameObject.activeInHierarchy && b.started != start)
                {
                    b.started = true;
                    Send(b, method);
                }
            }
        }

        // des boîtes de la taille de localScale autour de la position, en x et y
        static bool Overlap(Transform a, Transform b)
        {
            // Rotation and parents' scale are ignored, unlike Unity's collider bounds.
            Vector3 distance = a.position - b.position;
            Vector3 size = a.localScale + b.localScale;
            return Math.Abs(distance.x) * 2 < size.x && Math.Abs(distance.y) * 2 < size.y;
        }

        static void Triggers()
        {
            List<Collider> colliders = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (Overlap(colliders[i].transform, colliders[j].transform))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now.Except(touching).ToList())
            {
                // Unlike Unity, no Rigidbody is needed, and only entering is reported, with no
                // exit or stay messages.
                Behaviours(new[] { a.gameObject }).ForEach(m => Send(m, "OnTriggerEnter", b));
                Behaviours(new[] { b.gameObject }).ForEach(m => Send(m, "OnTriggerEnter", a));
            }
            touching = now;
        }
    }
}
