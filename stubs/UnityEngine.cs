// Stand-in for the Unity engine (UnityEngine): a plain object model with the scripts' lifecycle
// run by Engine, the player loop. No rendering, no physics; only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Unlike Unity, the copy keeps the original's name with no "(Clone)" added. Every instance
        /// field declared below MonoBehaviour is copied, private or not, serialized or not. As in
        /// Unity, references to objects inside the copied tree are pointed at their copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var clone = CloneTree(original, map);
            foreach (var pair in map)
            {
                if (pair.Key is GameObject copied && copied != original) ((GameObject)pair.Value).SetActiveFlag(copied.activeSelf);
                if (!(pair.Key is Component source) || source is Transform) continue;
                for (var type = source.GetType(); type != typeof(Component); type = type.BaseType)
                    if (type != typeof(MonoBehaviour)) foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(source);
                        field.SetValue(pair.Value, value != null && map.TryGetValue(value, out var inside) ? inside : value);
                    }
            }
            clone.SetActive(original.activeSelf);
            return clone;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name, original.transform.GetType());
            clone.SetActiveFlag(false);
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            clone.transform.eulerAngles = original.transform.eulerAngles;
            foreach (var component in original.components.Where(c => !(c is Transform)))
                map[component] = clone.AddComponent(component.GetType());
            foreach (var child in original.transform.children.ToList())
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            Engine.Objects.Add(this);
            foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) && components.Count > 0) return transform;
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.Components.Add(component);
            if (activeInHierarchy) Engine.Activate(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Matches the whole name only. Unity also takes a path such as "Parent/Child", which here
        /// finds only an object whose name contains the slash.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal void SetActiveFlag(bool value) => active = value;

        public void SetActive(bool value)
        {
            if (active != value) Engine.ChangeActivation(this, () => active = value);
        }

        /// <summary>
        /// A method that no component has is skipped silently here, while Unity's SendMessage by
        /// default logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in components.ToList())
                Engine.Invoke(component, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this here calls neither OnEnable nor OnDisable, as Unity does when a behaviour
        /// is switched on or off.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Starts even on an inactive object here, while Unity refuses, with an error, to start a
        /// coroutine on an inactive GameObject.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this };
            coroutine.stack.Push(routine);
            Engine.Coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 eulerAngles { get; set; }

        /// <summary>
        /// Only adds up the parents' local positions, while Unity also applies their rotation and
        /// scale.
        /// </summary>
        public Vector3 position
        {
            get => (parent == null ? Vector3.zero : parent.position) + localPosition;
            set => localPosition = value - (parent == null ? Vector3.zero : parent.position);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            Engine.ChangeActivation(gameObject, () =>
            {
                parent?.children.Remove(this);
                parent = newParent;
                newParent?.children.Add(this);
            });
            if (worldPositionStays) position = world;
        }
    }

    public class RectTransform : Transform { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any camera on an active object, the first one made. Unity's main is the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>Plays no clip: the scene attaches to a state the animation events that its clip would
    /// send, and Play sends them to the GameObject on the next frame.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, string> events = new Dictionary<string, string>();
        // The state playing stays until another is played or the object is deactivated, which
        // resets the Animator; playing it again does not start it again.
        internal string playing;
        public void Play(string stateName)
        {
            if (stateName == playing) return;
            playing = stateName;
            if (events.TryGetValue(stateName, out var method))
                Engine.NextFrame(() => gameObject.SendMessage(method));
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        /// <summary>
        /// All four components are zero here, while Unity's identity has w = 1.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Random
    {
        static System.Random generator;
        static System.Random Generator => generator ??= new System.Random();

        public static int Range(int min, int max) => Generator.Next(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = Generator.NextDouble() * 2 * Math.PI, radius = Math.Sqrt(Generator.NextDouble());
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }

    /// <summary>The camera looks straight at the x/y plane, so screen points are world x and y.</summary>
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => worldPoint;

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    /// <summary>Kept in PlayerPrefs.json in the current folder, written on every change.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(FileName)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => HasKey(key) ? int.Parse(Values[key]) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => HasKey(key) ? Values[key] : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save() => File.WriteAllText(FileName, JsonSerializer.Serialize(Values));
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Built on System.Text.Json, so public properties are written too and private
        /// SerializeField fields are not. Unity's JsonUtility does the reverse in both cases.
        /// </summary>
        static JsonSerializerOptions Options => new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), Options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);
    }

    public class SerializeField : Attribute { }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    /// <summary>
    /// The player loop: Unity's lifecycle rules, by reflection on the methods' names. Awake and
    /// OnEnable when a component becomes active; Start before its first Update; each Frame runs
    /// Start, Update, coroutines, tweens and the work queued for the next frame.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects;
        static List<Component> components;
        static List<Coroutine> coroutines;
        static List<Action> nextFrame;
        static Dictionary<(Type, string), MethodInfo> methods;

        /// <summary>Every GameObject made, active or not, in order of creation.</summary>
        public static List<GameObject> Objects => objects ??= new List<GameObject>();
        internal static List<Component> Components => components ??= new List<Component>();
        internal static List<Coroutine> Coroutines => coroutines ??= new List<Coroutine>();
        static List<Action> NextFrameQueue => nextFrame ??= new List<Action>();

        public static void NextFrame(Action action) => NextFrameQueue.Add(action);

        /// <summary>
        /// No LateUpdate, FixedUpdate or OnGUI is ever called, unlike in Unity's player loop.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var queued = NextFrameQueue.ToList();
            NextFrameQueue.Clear();
            queued.ForEach(action => action());
            foreach (var behaviour in Live().Where(b => !b.started).ToList())
            {
                if (!behaviour.isActiveAndEnabled) continue;
                behaviour.started = true;
                if (Invoke(behaviour, "Start") is IEnumerator routine) behaviour.StartCoroutine(routine);
            }
            foreach (var behaviour in Live().Where(b => b.started).ToList())
                if (behaviour.isActiveAndEnabled) Invoke(behaviour, "Update");
            foreach (var coroutine in Coroutines.ToList())
                if (Coroutines.Contains(coroutine)) Step(coroutine);
            DG.Tweening.DOTween.Update(deltaTime);
        }

        public static void ApplicationPause(bool pause)
        {
            foreach (var behaviour in Live().ToList()) Invoke(behaviour, "OnApplicationPause", pause);
        }

        public static void ApplicationQuit()
        {
            foreach (var behaviour in Live().ToList()) Invoke(behaviour, "OnApplicationQuit");
        }

        /// <summary>What Unity's domain reload does on entering play: no objects, time 0, and every
        /// static field of the game's and the stand-ins' types back to default.</summary>
        public static void Reset()
        {
            var types = typeof(Engine).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
            types.AddRange(types.Select(t => t.BaseType).Where(t => t != null && t.IsConstructedGenericType && t.Assembly == typeof(Engine).Assembly).ToList());
            foreach (var type in types.Distinct())
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsLiteral && !field.IsInitOnly)
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }

        static IEnumerable<MonoBehaviour> Live() => Components.OfType<MonoBehaviour>().Where(b => b.awoken && b.isActiveAndEnabled);

        internal static void Activate(Component component)
        {
            if (!(component is MonoBehaviour behaviour)) return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Invoke(behaviour, "Awake");
            }
            if (behaviour.enabled) Invoke(behaviour, "OnEnable");
        }

        internal static void ChangeActivation(GameObject root, Action change)
        {
            var tree = Tree(root).ToList();
            var before = tree.Select(o => o.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                if (before[i] == tree[i].activeInHierarchy) continue;
                foreach (var component in tree[i].components.ToList())
                {
                    if (tree[i].activeInHierarchy) Activate(component);
                    else if (component is Animator animator) animator.playing = null;
                    else if (component is MonoBehaviour behaviour && behaviour.awoken)
                    {
                        Coroutines.RemoveAll(c => c.owner == behaviour);
                        if (behaviour.enabled) Invoke(behaviour, "OnDisable");
                    }
                }
            }
        }

        static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.ToList().SelectMany(child => Tree(child.gameObject)));

        /// <summary>Runs a coroutine to its next yield; a yielded IEnumerator runs nested.</summary>
        internal static void Step(Coroutine coroutine)
        {
            while (coroutine.stack.Count > 0)
            {
                var top = coroutine.stack.Peek();
                if (!top.MoveNext())
                {
                    coroutine.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                return;
            }
            Coroutines.Remove(coroutine);
        }

        internal static object Invoke(Component component, string name, params object[] args)
        {
            var key = (component.GetType(), name + args.Length);
            methods ??= new Dictionary<(Type, string), MethodInfo>();
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = component.GetType(); method == null && type != null; type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            try
            {
                return method?.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public List<Sprite> sprites = new List<Sprite>();
        /// <summary>
        /// Returns the atlas's own Sprite, or null when no sprite has that name, while Unity's
        /// GetSprite returns a clone.
        /// </summary>
        public Sprite GetSprite(string name) => sprites.Find(s => s.name == name);
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>The analytics service: each event and its parameters go to standard output.</summary>
    public static class Analytics
    {
        /// <summary>
        /// Returns nothing here, while Unity's CustomEvent returns an AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            var parameters = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log($"analytics: {customEventName} {{{parameters}}}");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
