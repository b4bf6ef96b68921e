// Stand-in for the Unity engine's objects, components and frame loop (not the engine): only what the project's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        public HideFlags hideFlags;

        static bool Alive(Object o) => o is not null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) ? Alive(b) && ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>
        /// Destroy takes effect at once here: the object compares equal to null and drops out of
        /// GetComponents straight away, whereas Unity delays destruction until after the current
        /// frame's updates. OnDestroy is never called here, unlike in Unity.
        /// </summary>
        public static void Destroy(Object o)
        {
            // Destroying a Transform is silently ignored here, whereas Unity refuses it with an
            // error.
            if (!Alive(o) || o is Transform) return;
            if (o is GameObject go)
            {
                World.ChangeActivity(go, () => MarkDestroyed(go.transform));
            }
            else if (o is Component c)
            {
                bool was = c is MonoBehaviour mb && mb.Live;
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                if (was) World.Call((MonoBehaviour)c, "OnDisable");
            }
            else o.destroyed = true;
        }

        static void MarkDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (var c in t.gameObject.components) c.destroyed = true;
            foreach (var ch in t.children) MarkDestroyed(ch);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly RectTransform _transform;
        bool _active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas Unity gives ordinary objects a plain
            // Transform.
            _transform = new RectTransform { gameObject = this };
            components.Add(_transform);
            World.objects.Add(this);
        }

        public Transform transform => _transform;
        public bool activeSelf => _active;
        public bool activeInHierarchy => !destroyed && _active && (_transform.parent is null || _transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value != _active) World.ChangeActivity(this, () => _active = value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                World.Call(mb, "Awake");
                if (mb.Live) World.Call(mb, "OnEnable");
            }
            return c;
        }

        // Engine types not yet attached are attached on first request; project types give null.
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c)) return c;
            if (type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour))
                return AddComponent(type);
            return null;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name)
        {
            foreach (var go in World.objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public void SendMessage(string methodName) => Send(methodName, new object[0]);
        public void SendMessage(string methodName, object value) => Send(methodName, new[] { value });

        /// <summary>
        /// Messages reach every undestroyed script even on an inactive object, and a message that
        /// nothing receives passes silently. Unity's SendMessage sends nothing to inactive objects
        /// and by default logs an error when there is no receiver.
        /// </summary>
        void Send(string methodName, object[] args)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) World.Call(mb, methodName, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject?.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (value == _enabled) return;
                bool was = this is MonoBehaviour m && m.Live;
                _enabled = value;
                if (this is MonoBehaviour mb && was != mb.Live) World.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        internal bool Live => !destroyed && _enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public static void print(object message) => Debug.Log(message);
        /// <summary>
        /// The coroutine starts even when the object is inactive, whereas Unity refuses that with
        /// an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);
        public void StopAllCoroutines() => World.coroutines.ForEach(c => { if (c.owner == this) c.done = true; });
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            World.ChangeActivity(gameObject, () =>
            {
                _parent?.children.Remove(this);
                _parent = p;
                p?.children.Add(this);
            });
            if (worldPositionStays) position = world;
        }

        // Looks at direct children (inactive ones too); "a/b" walks down.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => !c.gameObject.destroyed && c.name == part);
                if (t is null) return null;
            }
            return t;
        }

        // Parent rotation and scale are ignored for positions.
        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent is null ? value : value - _parent.position;
        }

        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : _parent.rotation.Inverse() * value;
        }

        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            var q = Quaternion.Euler(x, y, z);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void Translate(Vector3 v) => Translate(v, Space.Self);
        public void Translate(Vector3 v, Space relativeTo) => position += relativeTo == Space.Self ? rotation * v : v;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int startFrame;
        internal object waitFor;
        internal double resumeAt;
        internal bool done;

        internal bool Ready() => waitFor switch
        {
            WaitForSeconds _ => Time.t >= resumeAt - 1e-4,
            Coroutine c => c.done,
            CustomYieldInstruction y => !y.keepWaiting,
            AsyncOperation a => a.isDone,
            _ => true,
        };

        internal void Advance()
        {
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = y;
                if (y is WaitForSeconds w) resumeAt = Time.t + w.seconds;
                return;
            }
            done = true;
        }
    }

    public static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int frame;

        public static IReadOnlyList<GameObject> Objects => objects;

        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            frame = 0;
            Time.t = 0;
            Time.deltaTime = 0;
            Input.ResetState();
            Screen.width = 1280;
            Screen.height = 720;
            EventSystems.EventSystem.current.pointerOverUI = false;
            Application.ResetState();
            PlayerPrefs.Drop();
            Purchasing.TestStore.Reset();
        }

        public static void Step(float dt)
        {
            frame++;
            Time.t += dt;
            Time.deltaTime = dt;
            var scripts = Scripts();
            foreach (var mb in scripts)
                if (!mb.started && mb.Live) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in scripts)
            {
                if (!mb.Live) continue;
                if (!mb.started) { mb.started = true; Call(mb, "Start"); }
                if (mb.Live) Call(mb, "Update");
            }
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.startFrame == frame) continue;
                if (c.owner.destroyed || c.owner.gameObject.destroyed) c.done = true;
                else if (c.Ready()) c.Advance();
            }
            foreach (var mb in Scripts())
                if (mb.started && mb.Live) Call(mb, "LateUpdate");
            foreach (var go in objects.ToArray())
                foreach (var comp in go.components.ToArray())
                {
                    if (comp is AudioSource a && a.isPlaying)
                    {
                        a.time += dt;
                        if (a.clip != null && a.time >= a.clip.length) a.Stop();
                    }
                    else if (comp is Video.VideoPlayer v && v.isPlaying)
                    {
                        v.time += dt;
                        if (v.length > 0 && v.time >= v.length) v.Stop();
                    }
                }
            foreach (var go in objects)
                if (go.destroyed && go.transform.parent != null && !go.transform.parent.gameObject.destroyed)
                    go.transform.parent.children.Remove(go.transform);
            objects.RemoveAll(go => go.destroyed);
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
        }

        static List<MonoBehaviour> Scripts()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, startFrame = frame };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var key = (mb.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = mb.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var cand in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (cand.Name == name && cand.GetParameters().Length == args.Length) { m = cand; break; }
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                if (m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Sends OnEnable/OnDisable to the scripts under root whose active state the change flips.
        internal static void ChangeActivity(GameObject root, Action change)
        {
            var before = new List<(MonoBehaviour, bool)>();
            Collect(root.transform, before);
            change();
            foreach (var (mb, was) in before)
                if (mb.Live != was) Call(mb, was ? "OnDisable" : "OnEnable");
        }

        static void Collect(Transform t, List<(MonoBehaviour, bool)> list)
        {
            foreach (var c in t.gameObject.components)
                if (c is MonoBehaviour mb) list.Add((mb, mb.Live));
            foreach (var ch in t.children) Collect(ch, list);
        }
    }
}
