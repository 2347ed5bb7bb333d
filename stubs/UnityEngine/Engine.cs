// Stand-in for the Unity engine, not Unity's code: the host's side that runs the scene frame by frame, with Time and Input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> _touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>Empties the scene, time and input, so that a play starts afresh.</summary>
        public static void Reset()
        {
            Scene.Clear();
            _touching.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Input._held.Clear();
            Input._down.Clear();
        }

        /// <summary>Runs one frame of this length with these keys held.</summary>
        public static void Frame(float deltaTime, IEnumerable<KeyCode> held)
        {
            Input._down = new HashSet<KeyCode>(held.Except(Input._held));
            Input._held = new HashSet<KeyCode>(held);
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<GameObject> objects = Scene.ToList();
            foreach (GameObject gameObject in objects)
            {
                gameObject.Wake();
            }
            foreach (GameObject gameObject in objects)
            {
                foreach (Behaviour behaviour in gameObject._components.OfType<Behaviour>().ToList())
                {
                    if (behaviour.enabled && behaviour._awake && gameObject.activeInHierarchy && Scene.Contains(gameObject) && gameObject._components.Contains(behaviour))
                    {
                        behaviour.Send("Update");
                    }
                }
            }
            Collide();
        }

        /// <summary>Tells both objects of each pair of boxes that have just begun to overlap.</summary>
        static void Collide()
        {
            List<BoxCollider2D> boxes = BoxCollider2D.All().ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Transform a = boxes[i].transform, b = boxes[j].transform;
                    // Here any two enabled, overlapping boxes that are not parent and child get
                    // OnCollisionEnter2D with an empty Collision2D. Unity sends it only when a
                    // Rigidbody2D is involved, and it fills in the contact.
                    if (a != b && a.parent != b && b.parent != a && boxes[i].Overlaps(boxes[j]) && touching.Add((boxes[i], boxes[j])) && !_touching.Contains((boxes[i], boxes[j])))
                    {
                        foreach (Behaviour behaviour in a.gameObject._components.Concat(b.gameObject._components).OfType<Behaviour>().ToList())
                        {
                            behaviour.Send("OnCollisionEnter2D", new Collision2D());
                        }
                    }
                }
            }
            _touching = touching;
        }

        internal static void Log(string line)
        {
            Console.WriteLine($"{Time.time,6:0.00} {line}");
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> _down = new HashSet<KeyCode>();

        public static bool anyKeyDown => _down.Count > 0;
        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
    }

    /// <summary>
    /// This enum has only six keys, numbered from 0. Unity's KeyCode has many more, with values
    /// taken from key codes.
    /// </summary>
    public enum KeyCode
    {
        Z,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow,
        LeftShift
    }
}
