// Plain stand-in for the Unity engine (namespace UnityEngine), which can't run here: only the members
// the game's scripts call, plus class Engine, the side that a host drives (frames, keys, contacts,
// scene loading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == is Unity's null test; Equals stays reference equality
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// As in Unity, a destroyed object is equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed;
            bool bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public GameObject gameObject => this;

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Awake runs at once, as for an object of a loading scene.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        internal T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield; the engine resumes it in later frames.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Routine started = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(started);
            Engine.Resume(started);
        }
    }

    /// <summary>
    /// The engine's side that a host drives: it steps frames, holds keys, delivers contacts, loads
    /// scenes and is told to quit.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
        }

        internal static readonly List<Routine> routines = new List<Routine>();
        static double time;

        /// <summary>
        /// Loads the named scene; Application.LoadLevel calls it once the old scene is destroyed.
        /// </summary>
        public static Action<string> loadScene;

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool quitting { get; internal set; }

        /// <summary>
        /// One frame: Start for new scripts, Update for active ones, then the coroutines that are due.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            Routine[] due = routines.ToArray();
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject gameObject in GameObject.scene)
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour script)
                    {
                        scripts.Add(script);
                    }
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (!script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script.gameObject.activeSelf && script.enabled)
                {
                    Call(script, "Update");
                }
            }
            foreach (Routine routine in due)
            {
                if (!routine.owner.destroyed && routine.resumeAt < time)
                {
                    Resume(routine);
                }
            }
            Input.EndFrame();
        }

        public static void SetKey(KeyCode key, bool held)
        {
            Input.Hold(key, held);
        }

        /// <summary>
        /// A physics contact: OnTriggerEnter(other) on each script of the target.
        /// </summary>
        public static void SendTrigger(GameObject target, Collider other)
        {
            foreach (Component component in target.components.ToArray())
            {
                Call(component, "OnTriggerEnter", other);
            }
        }

        internal static void Call(Component target, string method, params object[] args)
        {
            MethodInfo found = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found != null)
            {
                found.Invoke(target, args);
            }
        }

        internal static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            // yield return null waits for the next frame; WaitForSeconds until its time has passed.
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = wait == null ? time : time + wait.seconds - 1e-6;
        }

        internal static void Unload()
        {
            foreach (GameObject gameObject in GameObject.scene)
            {
                gameObject.destroyed = true;
                foreach (Component component in gameObject.components)
                {
                    component.destroyed = true;
                }
            }
            GameObject.scene.Clear();
            routines.Clear();
        }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }

        public Vector3 eulerAngles { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        /// <summary>
        /// Rotation is kept about the vertical axis only: forward is (sin y, 0, cos y).
        /// </summary>
        public Vector3 forward
        {
            get
            {
                double yaw = eulerAngles.y * Math.PI / 180;
                return new Vector3((float)Math.Sin(yaw), 0, (float)Math.Cos(yaw));
            }
            set => eulerAngles = new Vector3(0, (float)(Math.Atan2(value.x, value.z) * 180 / Math.PI), 0);
        }

        /// <summary>
        /// Moves in local space: z along forward, x along right, which is (forward.z, 0, -forward.x).
        /// </summary>
        public void Translate(Vector3 translation)
        {
            Vector3 f = forward;
            position = new Vector3(position.x + translation.x * f.z + translation.z * f.x,
                position.y + translation.y,
                position.z - translation.x * f.x + translation.z * f.z);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator *(Vector3 v, float d)
        {
            return new Vector3(v.x * d, v.y * d, v.z * d);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta)
            {
                return target;
            }
            Vector3 step = (target - current) * (maxDistanceDelta / distance);
            return new Vector3(current.x + step.x, current.y + step.y, current.z + step.z);
        }
    }

    /// <summary>
    /// The clips are blank placeholders, so a clip plays until another is played.
    /// </summary>
    public class Animation : Behaviour
    {
        /// <summary>
        /// The clip last played.
        /// </summary>
        public string clip { get; private set; }

        public void Play(string animation)
        {
            clip = animation;
        }

        public bool IsPlaying(string animation)
        {
            return clip == animation;
        }
    }

    /// <summary>
    /// Its states only move art, which is not rendered here.
    /// </summary>
    public class Animator : Behaviour
    {
        public void Play(string stateName)
        {
        }
    }

    public class Collider : Component
    {
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public enum KeyCode
    {
        A,
        D,
        J,
        S,
        W
    }

    /// <summary>
    /// Keys held by the host; a key is down or up in the first frame after it changed.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !heldLastFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !held.Contains(key) && heldLastFrame.Contains(key);
        }

        internal static void Hold(KeyCode key, bool down)
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return ints.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class AudioSource
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("sound " + clip.name);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }

        public static void Quit()
        {
            Engine.quitting = true;
        }

        /// <summary>
        /// Destroys every object of the scene, then has the host load the named one.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.Unload();
            Engine.loadScene(name);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
