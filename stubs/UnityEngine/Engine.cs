// Stand-in for the Unity engine: no physics and no rendering, only the members the game's scripts call,
// and Engine.Frame, the player loop that the host calls to play a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Ignores rotation and copies components shallowly, awoken and started flags included, so
        /// a copy of a behaviour that has already run gets no Awake or Start, unlike Unity.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        /// <summary>
        /// Casts to GameObject, so a component throws here, unlike Unity, which destroys it.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            ((GameObject)obj).destroyAt = Time.time + t;
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal float destroyAt = float.MaxValue;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 forward = new Vector3(0, 0, 1);
        public void LookAt(Transform target) => forward = (target.position - position).normalized;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        List<(IEnumerator routine, float due)> routines = new List<(IEnumerator, float)>();

        public static void print(object message) => Console.WriteLine(message);
        public void StartCoroutine(IEnumerator routine) => Resume(routine);
        public void StopAllCoroutines() => routines.Clear();

        void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal void RunDueCoroutines()
        {
            foreach (var waiting in routines.ToArray())
            {
                if (waiting.due <= Time.time && routines.Remove(waiting))
                {
                    Resume(waiting.routine);
                }
            }
        }

        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();

        // Plays one frame of the given seconds with the named key pressed: Awake once on each behaviour,
        // Start once before its first Update, Update, then the coroutines that are due.
        public static void Frame(float seconds, string key = null)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.pressed = key;
            // Includes behaviours on inactive objects, which Unity does not update, and Awake
            // waits for the next frame rather than running at AddComponent on an active object as
            // in Unity.
            var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
            foreach (var behaviour in behaviours.Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours)
            {
                behaviour.Call("Update");
            }
            foreach (var behaviour in behaviours)
            {
                behaviour.RunDueCoroutines();
            }
            Input.pressed = null;
            objects.RemoveAll(o => o.destroyAt <= Time.time);
        }
    }
}
