// Stand-in for the Unity engine's core (UnityEngine): objects, components, transforms, the frame loop,
// time, input, cursor, GUI and logging. Engine is not Unity's: it is the host's side of the loop, which
// the editor or player would be, and members marked "Host" are there for the host alone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every scene object in Engine.objects and runs one frame per Engine.Frame call: pending
    /// Starts, then FixedUpdate and a physics step while the time scale is above zero, then Update,
    /// due repeats, OnGUI, due destroys and a pending scene load. Messages are found by name
    /// through reflection and skip inactive objects.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here, since a component fails the cast, while Unity
            // copies a component's whole object and returns the copy's component.
            return (T)(Object)((GameObject)(Object)original).Clone(position, rotation);
        }

        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Time.time + t));
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// In this stub only this object's flag changes: its children keep running and no OnEnable
        /// or OnDisable is sent, while in Unity an inactive parent stops its children too.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.CompareTag(tag));

        // A live copy with the components and their field values; the transform takes the given pose.
        internal GameObject Clone(Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = transform.localScale;
            // Children are not copied and field values are shallow copies that still name the
            // original's objects, while Unity copies the children and points references within the
            // copy at the copies.
            copy.components.AddRange(components.Skip(1).Select(c => c.CopyTo(copy)));
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public enum Space { World, Self }

    // Holds the local pose; the world pose follows the parent's position and rotation.
    public class Transform : Component
    {
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform = value;
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;

        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.Self ? rotation * translation : translation;
        public void Rotate(Vector3 axis, float angle) => localRotation *= Quaternion.AngleAxis(angle, axis);
        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.repeats.Add(new Engine.Repeat { behaviour = this, method = methodName, next = Time.time + time, rate = repeatRate });
        }

        // Calls the message by name, private ones included; as in Unity an exception is logged and
        // the frame goes on.
        internal void Send(string message, object arg = null)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || !gameObject.activeSelf)
            {
                return;
            }
            try
            {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    // Host: registers scenes, starts play and runs frames of 0.02 s.
    public static class Engine
    {
        internal class Repeat
        {
            public MonoBehaviour behaviour;
            public string method;
            public float next, rate;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static readonly List<Repeat> repeats = new List<Repeat>();

        public static void AddScene(string name, Action build) => SceneManager.scenes.Add((name, build));

        // Opens the scene and starts play afresh, as pressing Play in the editor does.
        public static void Play(string scene)
        {
            Time.time = 0f;
            Time.timeScale = 1f;
            Application.quitRequested = false;
            Input.Hold(new Vector2());
            SceneManager.LoadScene(scene);
            Load();
        }

        // Takes the object out of the scene: it is only copied by Instantiate.
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            return go;
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            List<MonoBehaviour> all = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in all.Where(b => !b.started && b.gameObject.activeSelf))
            {
                b.started = true;
                b.Send("Start");
            }
            if (Time.timeScale > 0f)
            {
                all.ForEach(b => b.Send("FixedUpdate"));
                Physics.Simulate(0.02f);
            }
            all.ForEach(b => b.Send("Update"));
            foreach (Repeat r in repeats.Where(r => r.next <= Time.time && !r.behaviour.destroyed).ToList())
            {
                r.next += r.rate;
                r.behaviour.Send(r.method);
            }
            GUI.drawn.Clear();
            all.ForEach(b => b.Send("OnGUI"));
            Input.EndFrame();
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                Kill(d.obj);
            }
            if (SceneManager.pending != null)
            {
                Load();
            }
        }

        static void Kill(Object obj)
        {
            // Destroying a component does nothing in this stub, while Unity removes that
            // component.
            if (!(obj is GameObject go) || !objects.Remove(go))
            {
                return;
            }
            foreach (GameObject child in objects.Where(o => o.transform.parent == go.transform).ToList())
            {
                Kill(child);
            }
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
        }

        static void Load()
        {
            objects.ToList().ForEach(Kill);
            destroys.Clear();
            repeats.Clear();
            Physics.touching.Clear();
            int index = SceneManager.pending.Value;
            SceneManager.pending = null;
            SceneManager.active = new Scene { name = SceneManager.scenes[index].name, buildIndex = index };
            SceneManager.scenes[index].build();
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        /// <summary>
        /// In this stub every frame lasts 0.02 s scaled by timeScale, while Unity's deltaTime is
        /// the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public enum KeyCode { None, W, A, S, D, Q, F, Space, Escape }

    public static class Input
    {
        static KeyCode[] held = new KeyCode[0];
        static Vector2 mouse;
        static bool pressed;

        // Host: holds these keys, and moves the mouse this much, in each frame from now on.
        public static void Hold(Vector2 mouseDelta, params KeyCode[] keys)
        {
            held = keys;
            mouse = mouseDelta;
            pressed = true;
        }

        internal static void EndFrame() => pressed = false;

        public static bool GetKey(KeyCode key) => Array.IndexOf(held, key) >= 0;
        /// <summary>
        /// In this stub this is true in the first frame after Hold for each key Hold holds, even
        /// one already held before, while Unity reports a key only in the frame it goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => pressed && GetKey(key);
        /// <summary>
        /// Other axis names give 0 in this stub, while Unity's default Horizontal and Vertical axes
        /// follow the keys.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouse.x : axisName == "Mouse Y" ? mouse.y : 0f;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public class Event
    {
        public static Event current { get; } = new Event();
        public Vector2 mousePosition;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public static class GUI
    {
        // Host: what the last GUI pass drew.
        public static readonly List<(Rect rect, Texture texture)> drawn = new List<(Rect, Texture)>();

        public static void DrawTexture(Rect position, Texture image) => drawn.Add((position, image));
    }

    // Editor drawing: nothing happens in play.
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        // Host: set by Quit, for the host to stop.
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Animator : Component
    {
        // Host: the parameters set so far.
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
    }
}
