// Stand-in for the Unity engine, not Unity's code: one scene of game objects, their components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, Quaternion.identity);
        }

        /// <summary>Makes a new scene object from a prefab, builds it, places it and wakes it.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name);
            // Only a prefab can be cloned here: its build action runs on a new object, and a scene
            // object's null action throws. Unity clones any object, including scene ones.
            original._build(clone);
            clone.transform.position = position;
            Engine.Log($"{clone.name} instantiated at {position}");
            clone.Wake();
            return clone;
        }

        /// <summary>
        /// Destruction takes effect at once: the object leaves the scene, or the component leaves
        /// its object. Unity waits until the current Update loop is over.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component component)
            {
                component.gameObject._components.Remove(component);
            }
            else if (obj is GameObject gameObject)
            {
                gameObject.LeaveScene();
                Engine.Log($"{gameObject.name} destroyed");
            }
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.Scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal readonly Action<GameObject> _build;
        public int layer;

        /// <summary>Joins the scene; made with a build, it is a prefab instead, kept out of the scene for Instantiate.</summary>
        public GameObject(string name, Action<GameObject> build = null)
        {
            this.name = name;
            _build = build;
            AddComponent<Transform>();
            if (build == null)
            {
                Engine.Scene.Add(this);
            }
        }

        public Transform transform => (Transform)_components[0];
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                activeSelf = value;
                Engine.Log($"{name} {(value ? "shown" : "hidden")}");
                Wake();
            }
        }

        public T GetComponent<T>() where T : Component => _components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            _components.Add(component);
            return component;
        }

        /// <summary>Runs Awake once on each behaviour of this object and its children, while they are active.</summary>
        internal void Wake()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Behaviour behaviour in _components.OfType<Behaviour>().Where(b => !b._awake).ToList())
            {
                behaviour._awake = true;
                behaviour.Send("Awake");
            }
            foreach (Transform child in transform._children.ToList())
            {
                child.gameObject.Wake();
            }
        }

        internal void LeaveScene()
        {
            Engine.Scene.Remove(this);
            foreach (Transform child in transform._children)
            {
                child.gameObject.LeaveScene();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> _children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?._children.Remove(this);
                _parent = value;
                _parent?._children.Add(this);
            }
        }

        /// <summary>The world position: the parent's plus the local one.</summary>
        public Vector3 position
        {
            // Rotation and scale are ignored here, and localScale plays no part. Unity's world
            // position also applies the parent's rotation and scale.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool _awake;

        /// <summary>Calls the message's method if the script has one, private or not, as Unity does.</summary>
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
