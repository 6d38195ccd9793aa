// Stand-in for the Unity 4 engine, written for this game's scripts (not Unity's code): the
// components and assets they use. Art and sound are blank placeholders with a name; a sound that
// plays prints a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class AudioClip : Object { }

    public class GUISkin : Object { }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
        private Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;

        internal Material Copy()
        {
            var copy = (Material)MemberwiseClone();
            copy.offsets = new Dictionary<string, Vector2>(offsets);
            return copy;
        }

        public override string ToString() => name + string.Concat(offsets.Select(o => " " + o.Key + " " + o.Value));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material[] slots = new Material[0];

        public Material material => slots[0];

        // A copy of the array, as in Unity: a change counts once the array is written back.
        public Material[] materials
        {
            get { return (Material[])slots.Clone(); }
            set { slots = (Material[])value.Clone(); }
        }

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (Renderer)base.CopyTo(owner);
            copy.slots = slots.Select(m => m.Copy()).ToArray();
            return copy;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForceAtPosition(Vector3 force, Vector3 position) => velocity = velocity + force * 0.02f;
    }

    public class Collision
    {
        internal Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    // Nothing sounds here: playing prints the clip and its volume.
    public class AudioSource : Component
    {
        public float volume = 1.0f;
        public AudioClip clip;

        public void Play() => Console.WriteLine("music " + clip.name + " volume " + volume.ToString("0.00"));

        public void Stop() { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1.0f) =>
            Console.WriteLine("sound " + clip.name + " volume " + volume.ToString("0.00"));
    }
}
