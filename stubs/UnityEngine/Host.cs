// Stand-in for the Unity engine's player loop: the host that the player and the tests drive. It keeps
// the scene, runs frames of virtual time (Awake, Start, Update, coroutines, then the destroys and
// scene loads of the frame), builds the scenes, prefabs and resources that the host registers, and
// sends clicks as the EventSystem does. Also Resources, SceneManager and PlayerPrefs, which rest on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        public static float FrameTime = 1f / 60f;

        internal static readonly List<Transform> roots = new List<Transform>(), assets = new List<Transform>();
        internal static double time;
        internal static int frame;

        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> _prefabs = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, Object> _resources = new Dictionary<string, Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Object> _doomed = new List<Object>();
        private static string _pendingScene;
        private static AsyncOperation _pendingLoad;
        private static int _building;
        private static bool _buildingAsset;
        private static string _prefsPath = "player.prefs.json";

        // The file that PlayerPrefs are kept in.
        public static string PlayerPrefsPath
        {
            get => _prefsPath;
            set { _prefsPath = value; PlayerPrefs.Reload(); }
        }

        public static void RegisterScene(string name, Action build) => _scenes[name] = build;

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            _prefabs[path] = build;
            _resources.Remove(path);
        }

        public static void RegisterResource(string path, Object asset) => _resources[path] = asset;

        public static void LoadScene(string name)
        {
            QueueScene(name);
            LoadPending();
        }

        public static void Advance(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
                Step();
        }

        /// <summary>
        /// Only Awake, Start, Update, OnDestroy and OnApplicationQuit reach scripts here; Unity
        /// also sends OnEnable, OnDisable, LateUpdate, FixedUpdate and others.
        /// </summary>
        public static void Step()
        {
            frame++;
            time += FrameTime;
            foreach (var b in Behaviours())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine)
                        b.StartCoroutine(routine);
                }
            }
            foreach (var b in Behaviours())
                if (b.started && b.isActiveAndEnabled)
                    Call(b, "Update");
            foreach (var b in Behaviours())
            {
                foreach (var c in b.coroutines.ToArray())
                    if (!c.done && c.frame != frame && c.Ready)
                        c.Step();
                b.coroutines.RemoveAll(c => c.done);
            }
            while (_doomed.Count > 0)
            {
                var doomed = _doomed.ToArray();
                _doomed.Clear();
                foreach (var o in doomed)
                    Kill(o);
            }
            LoadPending();
        }

        // Pointer-down, then click, to each active handler on the object, as the EventSystem sends them.
        public static void Click(GameObject target)
        {
            if (!target || !target.activeInHierarchy)
                return;
            // Nothing is hit-tested, so the click reaches target even behind other UI that would
            // block a real pointer. No pointer-up is sent either, though the EventSystem sends one
            // before the click.
            var data = new PointerEventData();
            foreach (var h in Handlers<IPointerDownHandler>(target))
                Guard(() => h.OnPointerDown(data));
            foreach (var h in Handlers<IPointerClickHandler>(target))
                Guard(() => h.OnPointerClick(data));
        }

        public static void Quit()
        {
            foreach (var b in Behaviours())
                if (b.awoken)
                    Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // Drops the whole world without callbacks, as a new run of the player starts with none.
        public static void Reset()
        {
            foreach (var root in roots.ToArray())
                Forget(root.gameObject);
            roots.Clear();
            _doomed.Clear();
            _scenes.Clear();
            _prefabs.Clear();
            _resources.Clear();
            _pendingScene = null;
            _pendingLoad = null;
            time = 0;
            frame = 0;
            AudioListener.pause = false;
            PlayerPrefs.Reload();
        }

        internal static void Created(GameObject go)
        {
            go.asset = _buildingAsset;
            go.transform.Siblings.Add(go.transform);
        }

        // Awake for each component not yet awake on the active objects from go down; while a scene or
        // a prefab copy is being built, this waits until it is whole.
        internal static void Wake(GameObject go)
        {
            if (_building > 0 || !go.activeInHierarchy)
                return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.awoken && b)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            foreach (var child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        // As the engine's serializer does, a serialized field of a serializable class starts with an instance.
        internal static void Deserialize(Component component)
        {
            foreach (var f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var type = f.FieldType;
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)
                    && type.Namespace?.StartsWith("System") != true && type.GetConstructor(Type.EmptyTypes) != null && f.GetValue(component) == null)
                    f.SetValue(component, Activator.CreateInstance(type));
            }
        }

        internal static GameObject RootOf(Object target)
        {
            var t = (target as GameObject)?.transform ?? ((Component)target).transform;
            while (t.parent is not null)
                t = t.parent;
            return t.gameObject;
        }

        internal static Object FindObjectOfType(Type type)
        {
            return ActiveObjects().SelectMany(go => go.components).FirstOrDefault(c => type.IsInstanceOfType(c) && c);
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity clones any object, but here only registered prefabs can be copied. The copy is
            // rebuilt by its builder, so changes made to the loaded template don't carry over.
            if (source?.prefab == null)
                throw new NotSupportedException("Only prefabs registered with the host can be instantiated.");
            GameObject copy = null;
            Build(() => copy = source.prefab());
            return original is GameObject ? copy as T : (T)(object)copy.components.First(c => original.GetType().IsInstanceOfType(c));
        }

        internal static void Destroy(Object obj)
        {
            if (obj)
                _doomed.Add(obj);
        }

        internal static T Load<T>(string path) where T : Object
        {
            if (!_resources.TryGetValue(path, out var asset) && _prefabs.TryGetValue(path, out var build))
            {
                _buildingAsset = true;
                try
                {
                    var template = build();
                    template.prefab = build;
                    _resources[path] = asset = template;
                }
                finally
                {
                    _buildingAsset = false;
                }
            }
            return asset as T ?? (asset as GameObject)?.GetComponent<T>();
        }

        internal static AsyncOperation QueueScene(string name)
        {
            if (!_scenes.ContainsKey(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return new AsyncOperation();
            }
            _pendingScene = name;
            return _pendingLoad = new AsyncOperation();
        }

        private static void LoadPending()
        {
            if (_pendingScene == null)
                return;
            string name = _pendingScene;
            var load = _pendingLoad;
            _pendingScene = null;
            foreach (var root in roots.ToArray())
                if (!root.gameObject.keep)
                    Kill(root.gameObject);
            Build(_scenes[name]);
            load.isDone = true;
        }

        private static void Build(Action build)
        {
            _building++;
            try
            {
                build();
            }
            finally
            {
                _building--;
            }
            if (_building == 0)
                foreach (var root in roots.ToArray())
                    Wake(root.gameObject);
        }

        // The active objects, depth first in sibling order.
        public static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<Transform>(Enumerable.Reverse(roots));
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                if (!t.gameObject.activeSelf || t.destroyed)
                    continue;
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--)
                    stack.Push(t.children[i]);
            }
        }

        private static List<MonoBehaviour> Behaviours() => ActiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        private static IEnumerable<T> Handlers<T>(GameObject go)
        {
            return go.components.Where(c => !(c is Behaviour b) || b.isActiveAndEnabled).OfType<T>().ToArray();
        }

        private static void Kill(Object obj)
        {
            if (!obj)
                return;
            if (obj is Transform)
                obj = ((Transform)obj).gameObject;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                    Kill(child.gameObject);
                foreach (var c in go.components.ToArray())
                    if (!(c is Transform))
                        Kill(c);
                go.transform.Siblings.Remove(go.transform);
                go.transform.destroyed = true;
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour b && b.awoken)
                    Call(b, "OnDestroy");
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        private static void Forget(GameObject go)
        {
            foreach (var child in go.transform.children)
                Forget(child.gameObject);
            foreach (var c in go.components)
                c.destroyed = true;
            go.destroyed = true;
        }

        private static object Call(MonoBehaviour b, string method)
        {
            var key = (b.GetType(), method);
            if (!_methods.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                _methods[key] = m;
            }
            if (m == null)
                return null;
            object result = null;
            Guard(() => result = m.Invoke(b, null));
            return result;
        }

        // As in the engine, an exception in a script is logged and the frame goes on.
        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException t ? t.InnerException : e);
            }
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Host.Load<T>(path);
    }

    // Values are kept as text with a type letter, in the JSON file at Host.PlayerPrefsPath.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;

        private static Dictionary<string, string> Values => _values ??= File.Exists(Host.PlayerPrefsPath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Host.PlayerPrefsPath))
            : new Dictionary<string, string>();

        internal static void Reload() => _values = null;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i', out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f', out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's', out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = "i" + value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = "f" + value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Values[key] = "s" + value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void Save() => File.WriteAllText(Host.PlayerPrefsPath, JsonSerializer.Serialize(Values));

        private static bool Get(string key, char type, out string value)
        {
            value = Values.TryGetValue(key, out var stored) && stored[0] == type ? stored.Substring(1) : null;
            return value != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene loads at the end of the frame, as in the engine.
        public static void LoadScene(string sceneName) => Host.QueueScene(sceneName);
        /// <summary>
        /// Finishes at the end of this frame, like LoadScene; Unity completes an async load in a
        /// later frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.QueueScene(sceneName);
    }
}
