// Stand-in for the Unity 4 engine: the host's side of it, which Unity itself plays and which is no
// Unity API. The program that hosts the game registers the level builders, feeds the input, runs
// the frames and reads what is on the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(GameObject target, float time)> doomed = new List<(GameObject, float)>();
        internal static int? nextLevel;
        internal static bool quitting;
        private static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        private static readonly List<Action> pending = new List<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> handlers = new Dictionary<(Type, string), MethodInfo>();
        private static bool inFrame, building;
        private static GameObject hovered, pressed;

        public static bool Running => !quitting;

        // The live objects, in the order they entered the scene.
        public static IEnumerable<GameObject> Objects => scene;

        // What the last OnGUI pass drew, a line an element.
        public static IEnumerable<string> Drawn => GUI.drawn;

        // A fresh engine: no objects or levels, time 0, a 640x480 window, the same random numbers.
        public static void Reset()
        {
            scene.Clear();
            levels.Clear();
            doomed.Clear();
            pending.Clear();
            GUI.drawn.Clear();
            Physics.ignored.Clear();
            Physics.touching.Clear();
            Array.Clear(Input.held);
            Input.mousePosition = Vector3.zero;
            Time.time = Time.deltaTime = 0;
            Random.source = new System.Random(1);
            Screen.SetResolution(640, 480, false);
            Application.loadedLevel = 0;
            nextLevel = null;
            quitting = false;
            hovered = pressed = null;
        }

        public static void RegisterLevel(int index, Action build) => levels[index] = build;

        // Takes the object and its children out of the scene, to be copied by Instantiate.
        public static GameObject Prefab(GameObject prefab)
        {
            foreach (Transform child in prefab.transform)
            {
                Prefab(child.gameObject);
            }
            scene.Remove(prefab);
            return prefab;
        }

        public static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

        // Buttons and keys take effect on the next frame.
        public static void Press(int button) => pending.Add(() => Input.held[button] = Input.down[button] = true);

        public static void Release(int button) => pending.Add(() =>
        {
            Input.held[button] = false;
            Input.up[button] = true;
        });

        public static void Key(KeyCode key) => pending.Add(() => Input.keysUp.Add(key));

        public static void Frame(float deltaTime)
        {
            inFrame = true;
            Time.time += deltaTime;
            Time.deltaTime = deltaTime;
            Array.Clear(Input.down);
            Array.Clear(Input.up);
            Input.keysUp.Clear();
            pending.ForEach(change => change());
            pending.Clear();
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            Physics.Step(deltaTime);
            MouseMessages();
            Behaviours().ForEach(b => Call(b, "Update"));
            GUI.drawn.Clear();
            Behaviours().ForEach(b => Call(b, "OnGUI"));
            inFrame = false;
            EndFrame();
        }

        internal static void EndFrameOutsideFrame()
        {
            if (!inFrame)
            {
                EndFrame();
            }
        }

        // Removes what is due, then quits or loads the next level.
        private static void EndFrame()
        {
            foreach (var due in doomed.Where(d => d.time <= Time.time).ToList())
            {
                doomed.Remove(due);
                DestroyNow(due.target);
            }
            if (quitting)
            {
                scene.ToList().ForEach(DestroyNow);
            }
            else if (nextLevel is int level)
            {
                nextLevel = null;
                scene.Where(o => !Kept(o)).ToList().ForEach(DestroyNow);
                building = true;
                levels[level]();
                building = false;
                Application.loadedLevel = level;
                Console.WriteLine("level " + level);
                WakeAll();
            }
        }

        private static bool Kept(GameObject o) => o.kept || (o.transform.parent is Transform p && Kept(p.gameObject));

        internal static void DestroyNow(GameObject o)
        {
            if (o.destroyed)
            {
                return;
            }
            foreach (Transform child in o.transform)
            {
                DestroyNow(child.gameObject);
            }
            o.transform.parent?.children.Remove(o.transform);
            scene.Remove(o);
            o.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList().ForEach(b => Call(b, "OnDestroy"));
            o.destroyed = true;
        }

        // Awake for each script in the scene that has not had it; a level's scripts wake once it is built.
        internal static void WakeAll()
        {
            if (building)
            {
                return;
            }
            foreach (MonoBehaviour b in Scripts())
            {
                if (!b.awoken && !b.Dead)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
        }

        private static List<MonoBehaviour> Scripts() => scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        private static List<MonoBehaviour> Behaviours() => Scripts().FindAll(b => b.awoken);

        // Enter, over and exit for the collider under the mouse; down on a left press, up to the same object on release.
        private static void MouseMessages()
        {
            GameObject hit = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit info) ? info.collider.gameObject : null;
            if (hit != hovered)
            {
                if (hovered != null)
                {
                    Send(hovered, "OnMouseExit");
                }
                if (hit != null)
                {
                    Send(hit, "OnMouseEnter");
                }
                hovered = hit;
            }
            if (hit != null)
            {
                Send(hit, "OnMouseOver");
                if (Input.GetMouseButtonDown(0))
                {
                    Send(pressed = hit, "OnMouseDown");
                }
            }
            if (pressed != null && Input.GetMouseButtonUp(0))
            {
                Send(pressed, "OnMouseUp");
                pressed = null;
            }
        }

        internal static void Send(GameObject o, string message, object argument = null) =>
            o.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, message, argument));

        // Calls the script's method of that name, if it has one, while its object lives.
        private static void Call(MonoBehaviour b, string message, object argument = null)
        {
            if (b.Dead)
            {
                return;
            }
            var key = (b.GetType(), message);
            if (!handlers.TryGetValue(key, out MethodInfo method))
            {
                handlers[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }
    }
}
