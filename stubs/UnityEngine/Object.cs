// Stand-in for the game engine's object model (UnityEngine), which can't run here: only the
// members the game calls, with the engine's lifetime rules.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

#pragma warning disable 660, 661
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// A destroyed object compares equal to null, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || a.destroyed;
            bool bGone = (object)b == null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// A component is copied with its whole GameObject, and each copy wakes.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var component = (Component)(Object)original;
            var copy = new GameObject(component.gameObject.name + "(Clone)");
            var clones = component.gameObject.components.Where(c => !(c is Transform))
                .ToDictionary(c => c, c => (Component)c.MemberwiseClone());
            foreach (var clone in clones.Values)
            {
                clone.started = false;
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (var clone in clones.Values)
            {
                clone.Call("Awake");
            }
            return (T)(Object)clones[component];
        }

        /// <summary>
        /// Takes effect at once and sends no OnDestroy, unlike Unity, which destroys at the end of
        /// the frame and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                gameObject.components.ForEach(c => c.destroyed = true);
                GameObject.Scene.Remove(gameObject);
            }
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        /// <summary>
        /// Only components of GameObjects in the scene list are searched, so ScriptableObjects and
        /// GameObjects are never found, unlike Unity.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return GameObject.Scene.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
        }
    }
#pragma warning restore 660, 661

    public class GameObject : Object
    {
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Scene.Add(this);
        }

        public Transform transform { get; private set; }

        /// <summary>
        /// Awake runs at once, as in the engine.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            return Add<T>(null);
        }

        internal T Add<T>(Action<T> load) where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            load?.Invoke(component);
            component.Call("Awake");
            return component;
        }
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        /// <summary>
        /// Runs the engine message (Awake, Start, Update, LateUpdate) when the class declares it.
        /// </summary>
        internal void Call(string message)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                var method = type.GetMethod(message, flags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    ((Action)method.CreateDelegate(typeof(Action), this))();
                    return;
                }
            }
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; set; }

        /// <summary>
        /// The position is stored as set and ignores parent, unlike Unity, where it is the world
        /// position built from the parent chain.
        /// </summary>
        public Vector3 position { get; set; }
    }

    public class MonoBehaviour : Component
    {
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable runs here, unlike Unity's CreateInstance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }

        public byte[] bytes
        {
            get { return System.Text.Encoding.UTF8.GetBytes(text); }
        }
    }
}
