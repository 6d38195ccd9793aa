// Stand-in for the Unity 4 engine, written for this game's scripts (not Unity's code): levels,
// time, screen, input, camera, physics and the immediate-mode GUI. What Unity would show or do
// outside the game (level loads, URLs, quitting, errors) prints a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        // Loads at the end of the frame, or at once outside a frame.
        public static void LoadLevel(int index)
        {
            Host.nextLevel = index;
            Host.EndFrameOutsideFrame();
        }

        public static void Quit()
        {
            Console.WriteLine("quit");
            Host.quitting = true;
            Host.EndFrameOutsideFrame();
        }

        public static void OpenURL(string url) => Console.WriteLine("url " + url);
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.WriteLine("error " + message);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    // Set by the host; mouse position in screen pixels, origin bottom left.
    public static class Input
    {
        internal static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button) => held[button];

        public static bool GetMouseButtonDown(int button) => down[button];

        public static bool GetMouseButtonUp(int button) => up[button];

        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
    }

    // Orthographic, looking along +z: 64 pixels a world unit, the screen's centre at world (0, 0).
    public class Camera
    {
        public static Camera main { get; } = new Camera();

        public Ray ScreenPointToRay(Vector3 position) => new Ray(
            new Vector3((position.x - Screen.width / 2f) / 64, (position.y - Screen.height / 2f) / 64, -100), new Vector3(0, 0, 1));
    }

    // Colliders are spheres; bodies move by their velocity.
    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        // The nearest enabled collider along the ray.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (SphereCollider c in Colliders())
            {
                Vector3 toCentre = c.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float aside = Vector3.Dot(toCentre, toCentre) - along * along;
                float distance = along - Mathf.Sqrt(c.radius * c.radius - aside);
                if (aside <= c.radius * c.radius && distance >= 0 && distance < nearest)
                {
                    nearest = distance;
                    hitInfo.point = ray.origin + ray.direction * distance;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }

        private static SphereCollider[] Colliders() =>
            Host.scene.Select(o => o.GetComponent<SphereCollider>()).Where(c => c != null && c.enabled).ToArray();

        // Moves the bodies, then tells both sides of each overlap that has a body in it.
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Host.scene.Select(o => o.rigidbody).Where(b => b != null))
            {
                body.transform.position = body.transform.position + body.velocity * deltaTime;
            }
            SphereCollider[] colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if (ignored.Contains((a, b)) || (a.rigidbody == null && b.rigidbody == null)
                        || (a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
                    {
                        continue;
                    }
                    string message = touching.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
                    now.Add((a, b));
                    Host.Send(a.gameObject, message, new Collision(b.gameObject));
                    Host.Send(b.gameObject, message, new Collision(a.gameObject));
                }
            }
            touching = now;
        }
    }

    // Immediate mode: each call of the frame's OnGUI pass is recorded as a line for the screen.
    public static class GUI
    {
        internal static readonly List<string> drawn = new List<string>();

        public static GUISkin skin { get; set; }

        public static void Box(Rect position, string text) => drawn.Add("box " + position + " " + text);

        public static void Label(Rect position, string text) => drawn.Add("label " + position + " " + text);

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) =>
            drawn.Add("texture " + position + " " + image.name + " " + scaleMode);

        // Follows the mouse while the left button is held over it.
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (Input.GetMouseButton(0) && position.Contains(Mouse()))
            {
                value = leftValue + (rightValue - leftValue) * Mathf.Clamp01((Mouse().x - position.x) / position.width);
            }
            drawn.Add("slider " + position + " " + value.ToString("0.00"));
            return value;
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            value ^= Clicked(position);
            drawn.Add("toggle " + position + " " + text + (value ? " on" : " off"));
            return value;
        }

        public static int Toolbar(Rect position, int selected, string[] texts)
        {
            if (Clicked(position))
            {
                selected = (int)((Mouse().x - position.x) / (position.width / texts.Length));
            }
            drawn.Add("toolbar " + position + " " + string.Join(" ", texts.Select((t, i) => i == selected ? "[" + t + "]" : t)));
            return selected;
        }

        // The mouse in GUI coordinates, origin top left.
        private static Vector2 Mouse() => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        private static bool Clicked(Rect position) => Input.GetMouseButtonUp(0) && position.Contains(Mouse());
    }
}
