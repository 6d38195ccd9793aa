// Stand-in for the Unity 4 engine, written for this game's scripts (not Unity's code): objects,
// components and transforms, with only the members that the scripts and the host call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 660, 661 // == follows Unity's rule that a destroyed object equals null

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool Dead => false;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.Dead, bNull = b is null || b.Dead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        // Copies the object with its components' fields and its children, then wakes the copy.
        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here, and any other Object throws on the cast,
            // unlike Unity, which also clones a component's whole object and returns the copied
            // component.
            GameObject copy = ((GameObject)original).Copy(null);
            copy.name += "(Clone)";
            Host.WakeAll();
            return copy;
        }

        /// <summary>
        /// Only a GameObject can be destroyed here, and a component throws on the cast, unlike
        /// Unity, which removes that component alone.
        /// </summary>
        public static void Destroy(Object obj, float t = 0.0f) => Host.doomed.Add(((GameObject)obj, Time.time + t));

        public static void DestroyImmediate(Object obj) => Host.DestroyNow((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed, kept;

        public GameObject(string name)
        {
            this.name = name;
            Host.scene.Add(this);
            components.Add(new Transform { gameObject = this });
        }

        internal override bool Dead => destroyed;

        public Transform transform => (Transform)components[0];
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public AudioSource audio => GetComponent<AudioSource>();

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Host.WakeAll();
            return component;
        }

        public static GameObject Find(string name) => Host.scene.FirstOrDefault(o => o.name == name);

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag) => Host.scene.FirstOrDefault(o => o.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.scene.Where(o => o.tag == tag).ToArray();

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag };
            copy.components.AddRange(components.Skip(1).Select(c => c.CopyTo(copy)));
            Transform t = copy.transform;
            t.parent = parent;
            t.localPosition = transform.localPosition;
            t.localScale = transform.localScale;
            t.rotation = transform.rotation;
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(t);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        internal override bool Dead => gameObject.destroyed;

        public Transform transform => gameObject.transform;
        public Renderer renderer => gameObject.renderer;
        public Collider collider => gameObject.collider;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public AudioSource audio => gameObject.audio;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();

        internal virtual Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    // Position is kept relative to the parent; rotation is kept but draws nothing here.
    public sealed class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal System.Numerics.Quaternion rotation = System.Numerics.Quaternion.Identity;
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // The world position is the parent's position plus the local one, ignoring the
            // parent's rotation and scale, unlike Unity, which applies both.
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        // Keeps the world position, as Unity does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        // Turns the object about an axis through its own position, angle in degrees.
        public void RotateAround(Vector3 axis, float angle) =>
            rotation = System.Numerics.Quaternion.CreateFromAxisAngle(
                System.Numerics.Vector3.Normalize(new System.Numerics.Vector3(axis.x, axis.y, axis.z)), angle * Mathf.PI / 180) * rotation;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
