// A plain stand-in for the Unity engine: objects, their components, copying and destroying them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject from = original as GameObject ?? ((Component)(object)original).gameObject;
            // The copy is always created active, and only public fields are copied. Unity's copy
            // keeps the original's active state and also copies private fields marked
            // SerializeField.
            var copy = new GameObject(from.name + "(Clone)") { layer = from.layer };
            var map = new Dictionary<object, object> { [from] = copy };
            foreach (var c in from.components)
                map[c] = c.GetType() == typeof(Transform) ? copy.transform : copy.AddComponent(c.GetType());
            foreach (var c in from.components)
                CopyFields(c, map[c], map);
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            return (T)map[original];
        }

        /// <summary>
        /// Public fields are copied: lists and arrays as new ones, Serializable class values as
        /// copies, and references to the original's own object or components as the copy's.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map));
        }

        static object Copy(object value, Type type, Dictionary<object, object> map)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return value != null && map.TryGetValue(value, out var mapped) ? mapped : value;
            if (type.IsArray)
            {
                var from = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
                var array = Array.CreateInstance(type.GetElementType(), from.Length);
                for (int i = 0; i < from.Length; i++)
                    array.SetValue(Copy(from.GetValue(i), type.GetElementType(), map), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value ?? list)
                    list.Add(Copy(item, type.GetGenericArguments()[0], map));
                return list;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = Activator.CreateInstance(value?.GetType() ?? type);
                if (value != null)
                    CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        /// <summary>Takes a GameObject out of the scene, or a component off its object.</summary>
        public static void Destroy(Object obj)
        {
            // Removal happens at once, and the destroyed object does not then compare equal to
            // null. Unity destroys at the end of the frame and makes destroyed objects compare
            // equal to null.
            if (obj is GameObject go)
                Engine.scene.Remove(go);
            else if (obj is Component c)
                c.gameObject.components.Remove(c);
        }

        /// <summary>The components of type T on the scene's active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.scene.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        /// <summary>A new object stands in the scene, as in Unity.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        /// <summary>
        /// Only the flag changes, and no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            // No Awake is called on the new component, while Unity calls it at once on an active
            // object.
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            if (c is Transform t && transform != null)
            {
                // A RectTransform takes the place of the object's Transform.
                t.localPosition = transform.localPosition;
                t.localRotation = transform.localRotation;
                t.localScale = transform.localScale;
                components[0] = transform = t;
            }
            else
                components.Add(c);
            return c;
        }

        /// <summary>The first component assignable to T, the Transform included, or null.</summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Objects have no parents here, so position is localPosition.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 position { get => localPosition; set => localPosition = value; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        internal virtual Vector2 Size => default;

        /// <summary>Whether its box, centred on its object, overlaps the rectangle min..max.</summary>
        internal bool Overlaps(Vector2 min, Vector2 max)
        {
            Vector2 p = transform.position, half = Size * 0.5f;
            // The box ignores the collider's offset and the object's scale and rotation, all of
            // which Unity's BoxCollider2D applies.
            return p.x - half.x < max.x && min.x < p.x + half.x && p.y - half.y < max.y && min.y < p.y + half.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 p = other.transform.position, half = other.Size * 0.5f;
            return Overlaps(p - half, p + half);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    /// <summary>The sound device is stood in: playing prints what plays.</summary>
    public class AudioSource : Component
    {
        public void Play() => Debug.Log("AudioSource plays on " + gameObject.name);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            foreach (var call in calls.ToList())
                call();
        }
    }
}
