// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// RectTransform, Behaviour, MonoBehaviour and coroutines, written from the game's calls. Nothing is
// rendered; Host.cs runs the frames that drive the lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        // A destroyed object equals null and is false, as in the engine.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => Host.Instantiate(original);
        public static void Destroy(Object obj) => Host.Destroy(obj);
        public static void DontDestroyOnLoad(Object target) => Host.RootOf(target).keep = true;
        public static Object FindObjectOfType(Type type) => Host.FindObjectOfType(type);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, asset;
        internal Func<GameObject> prefab;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new RectTransform();
            Attach(transform);
            Host.Created(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !asset && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value)
                Host.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            Host.Deserialize(component);
            Attach(component);
            Host.Wake(this);
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found)
                    return found;
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default;
            var own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too in this stub, unlike Unity, whose default returns
            // only components on active objects.
            for (var t = transform; t is not null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        // Finds an active object by its path from a root, such as "/Canvas" or "Canvas/TopBar".
        public static GameObject Find(string name)
        {
            // A name with no slash matches only a root object in this stub, unlike Unity, which
            // looks through every active object in the scene for that name.
            string[] parts = name.TrimStart('/').Split('/', 2);
            foreach (var root in Host.roots)
            {
                if (root.name != parts[0])
                    continue;
                var t = parts.Length > 1 ? root.Find(parts[1]) : root;
                if (t && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        // No parent rotation or scale applies here: a world value is the parent's plus the local one.
        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent is null ? value : value - _parent.position;
        }

        public Vector3 eulerAngles
        {
            get => _parent is null ? localEulerAngles : _parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = _parent is null ? value : value - _parent.eulerAngles;
        }

        public Transform parent { get => _parent; set => SetParent(value); }

        internal List<Transform> Siblings => _parent?.children ?? (gameObject.asset ? Host.assets : Host.roots);

        public void SetParent(Transform newParent)
        {
            Siblings.Remove(this);
            _parent = newParent;
            Siblings.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t is null)
                    return null;
            }
            return t;
        }

        public int GetSiblingIndex() => Siblings.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            var siblings = Siblings;
            siblings.Remove(this);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(Siblings.Count);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get; set; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null)
                return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines)
                c.done = true;
            coroutines.Clear();
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    // Yielded as a nested routine: it holds the coroutine while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        private double _resumeAt;
        internal bool done;
        internal int frame;

        internal Coroutine(IEnumerator routine) => _stack.Push(routine);

        internal bool Ready => _wait switch
        {
            WaitForSeconds _ => Host.time >= _resumeAt,
            AsyncOperation op => op.isDone,
            Coroutine other => other.done,
            _ => true,
        };

        // Runs the routine up to its next yield; a nested IEnumerator runs at once in its place.
        internal void Step()
        {
            frame = Host.frame;
            while (!done)
            {
                var top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    done = _stack.Count == 0;
                    continue;
                }
                _wait = top.Current;
                if (_wait is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                if (_wait is WaitForSeconds w)
                    _resumeAt = Host.time + w.seconds;
                return;
            }
        }
    }
}
