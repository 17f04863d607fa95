// A stand-in for the Unity engine: objects, components and the scripts' base class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Object, there is no == overload here, so a destroyed object does not compare
    /// equal to null.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies the object and its components into the scene; fields that point at the original's own
        /// object or components point at the copy's.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            Dictionary<object, object> own = new Dictionary<object, object> { [original] = copy, [original.transform] = copy.transform };
            // Only components are copied, by a shallow MemberwiseClone, and no child objects,
            // unlike Unity, which copies the whole hierarchy.
            foreach (Component c in original.components.Skip(1)) // the first is its Transform
            {
                own[c] = c.Copy();
                copy.components.Add((Component)own[c]);
            }
            foreach (Component c in copy.components)
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        if (value != null && own.TryGetValue(value, out object mine))
                        {
                            f.SetValue(c, mine);
                        }
                    }
                }
            }
            copy.transform.position = position;
            foreach (MonoBehaviour m in copy.components.OfType<MonoBehaviour>())
            {
                m.Call("Awake");
            }
            return copy;
        }

        /// <summary>The object leaves the scene at the end of the frame that is t seconds away.</summary>
        public static void Destroy(GameObject obj, float t = 0)
        {
            obj.destroyAt = Math.Min(obj.destroyAt, Time.time + t);
        }
    }

    public class GameObject : Object
    {
        public List<Component> components = new List<Component>();
        public Transform transform;
        internal float destroyAt = float.PositiveInfinity;

        /// <summary>A prefab is kept out of the scene.</summary>
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            // Unity's constructor has no prefab flag: there, every new GameObject joins the scene.
            if (!prefab)
            {
                Engine.objects.Add(this);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (Engine.objects.Contains(this))
            {
                (c as MonoBehaviour)?.Call("Awake");
            }
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.After(this, time, 0, () => Call(methodName));

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.After(this, time, repeatRate, () => Call(methodName));

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        /// <summary>Calls a script's message by name, as the engine does.</summary>
        internal void Call(string method, params object[] args)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    /// <summary>Follows its parent's moves.</summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// Always world right, unlike Unity, where it turns with the object's rotation.
        /// </summary>
        public Vector3 right => Vector3.right;
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute { }

    public class ExecuteInEditMode : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}
