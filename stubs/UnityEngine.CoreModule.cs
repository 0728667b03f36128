// Stand-in for Unity's core engine (UnityEngine.CoreModule): objects, the hierarchy, MonoBehaviour messages in
// Unity's order, coroutines, Invoke, SendMessage, Time, PlayerPrefs (in memory), Debug and the inspector attributes.
// It renders and simulates nothing. `Host` is the host's side: the frame clock that tests and the example advance.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's object model in plain C#. Each GameObject registers in Host.objects,
    /// and components, messages, timers, coroutines and destruction all run through Host.
    /// Host.RunFrame advances the clock and runs each frame in this order: Start, Update, engine
    /// component updates, due timers, coroutines, the Frame event, LateUpdate, then queued
    /// destroys. Scene loads and Instantiate collect new behaviours while the batch is built and
    /// call Awake and OnEnable only afterwards. Transforms store local values and derive world ones
    /// by walking up their parents.
    /// </summary>
    public enum FindObjectsSortMode { None, InstanceID }

    public enum Space { World, Self }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        private static int nextId;
        private readonly int instanceId = ++nextId;
        internal bool destroyed;

        public string name { get; set; }

        public static bool operator ==(Object x, Object y)
        {
            var xNull = x is null || x.destroyed;
            var yNull = y is null || y.destroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => instanceId;
        public override string ToString() => $"{name} ({GetType().Name})";

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (obj is null)
                return;
            if (t <= 0f)
                Host.pendingDestroy.Add(obj);
            else
                Host.Schedule(t, null, () => { if (obj) Host.pendingDestroy.Add(obj); });
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Host.DestroyNow(obj);

        /// <summary>
        /// sortMode is ignored. Results always come in Host's object order, components first and
        /// then matching game objects, whereas Unity sorts by instance ID when InstanceID is asked
        /// for.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object =>
            Host.AllComponents().OfType<T>()
                .Where(o => !(o is Component c) || c.gameObject.activeInHierarchy)
                .Concat(Host.objects.Where(g => g.activeInHierarchy).OfType<T>())
                .ToArray();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        /// <summary>
        /// instantiateInWorldSpace is ignored: the clone is always parented with its local pose
        /// kept. Unity keeps the original's world pose when the flag is true.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            var clone = Host.Clone(original, parent, null, null);
            return clone;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Host.Clone(original, null, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Host.Clone(original, parent, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        private string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
            Host.objects.Add(this);
        }

        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (var type in types)
                AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public int layer { get; set; }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public string tag
        {
            get => tagValue;
            // Any string is accepted here, whereas Unity throws when the tag is not defined in the
            // project.
            set => tagValue = value;
        }

        public bool CompareTag(string tag) => tagValue == tag;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed)
                return;
            var wasActive = activeInHierarchy;
            activeSelfValue = value;
            var isActive = activeInHierarchy;
            if (wasActive != isActive)
                Host.ActiveChanged(this, isActive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
                return transform;
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Host.Added(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            found.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children.ToArray())
                Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy)
                return;
            var received = false;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                received |= Host.Call(behaviour, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver on {name}!");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;
            for (var t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy)
                    continue;
                foreach (var behaviour in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    received |= Host.Call(behaviour, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessageUpwards {methodName} has no receiver on {name}!");
        }

        public static GameObject Find(string name) =>
            name.Contains('/')
                ? Host.objects.Where(g => g.transform.parent == null && g.activeInHierarchy)
                    .Select(g => g.transform.Find(name.Substring(name.IndexOf('/') + 1)) is Transform t && name.StartsWith(g.name + "/") ? t.gameObject : null)
                    .FirstOrDefault(g => g != null && g.activeInHierarchy)
                : Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(g => g.tagValue == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        private GameObject owner;

        public GameObject gameObject
        {
            get => owner;
            // The component copies its object's name once, when attached, so renaming the game
            // object later does not reach it here. In Unity a component's name is always its game
            // object's name.
            internal set { owner = value; name = value.name; }
        }

        public Transform transform => owner.transform;

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        public bool CompareTag(string tag) => owner.CompareTag(tag);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => owner.TryGetComponent(out component);
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public void SendMessage(string methodName) => owner.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => owner.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            owner.SendMessageUpwards(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value)
                    return;
                enabledValue = value;
                Host.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabledValue && !destroyed && gameObject.activeInHierarchy;

        // Called once a frame, after the MonoBehaviour Updates, for active and enabled engine components.
        internal virtual void EngineUpdate() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnableCalled;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            return Host.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine) => Host.StopCoroutine(routine);

        public void StopCoroutine(IEnumerator routine) => Host.StopCoroutine(this, routine);

        public void StopAllCoroutines() => Host.StopCoroutines(this);

        /// <summary>
        /// A method name with no matching method is skipped silently when the timer fires, whereas
        /// Unity logs an error for it.
        /// </summary>
        public void Invoke(string methodName, float time) => Host.Schedule(time, this, () => Host.Call(this, methodName, null));
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            // The instance is named after its type here, whereas in Unity a new ScriptableObject
            // has an empty name.
            instance.name = typeof(T).Name;
            Host.Call(instance, "Awake", null);
            Host.Call(instance, "OnEnable", null);
            return instance;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;
        private Vector3 localPositionValue;
        private Quaternion localRotationValue = Quaternion.identity;
        private Vector3 localScaleValue = Vector3.one;

        public Transform parent
        {
            get => parentValue;
            set => SetParent(value, true);
        }

        public Transform root => parentValue == null ? this : parentValue.root;
        public int childCount => children.Count;

        public Vector3 localPosition
        {
            get => localPositionValue;
            set => localPositionValue = value;
        }

        public Quaternion localRotation
        {
            get => localRotationValue;
            set => localRotationValue = value;
        }

        public Vector3 localScale
        {
            get => localScaleValue;
            set => localScaleValue = value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotationValue.eulerAngles;
            set => localRotationValue = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue);

        public Vector3 position
        {
            get => parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue);
            set => localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue;
            set => localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 right
        {
            get => rotation * Vector3.right;
            // Unity turns the shortest way from the current right axis to the value; this stub
            // instead keeps the up axis near world up. A vertical value gives a zero forward
            // vector.
            set => rotation = Quaternion.LookRotation(Vector3.Cross(value, Vector3.up));
        }

        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(rotation) * (point - position);
            var scale = lossyScale;
            return new Vector3(Div(local.x, scale.x), Div(local.y, scale.y), Div(local.z, scale.z));
        }

        private static float Div(float a, float b) => Math.Abs(b) < 1e-8f ? 0f : a / b;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue)
                return;
            var wasActive = gameObject.activeInHierarchy;
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            parentValue?.children.Remove(this);
            parentValue = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                var parentScale = p == null ? Vector3.one : p.lossyScale;
                localScaleValue = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
            }
            var isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive)
                Host.ActiveChanged(gameObject, isActive);
        }

        public Transform GetChild(int index) => children[index];

        public Transform Find(string n)
        {
            var current = this;
            foreach (var part in n.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.gameObject.name == part);
                if (current == null)
                    return null;
            }
            return current;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-10f)
                rotation = Quaternion.LookRotation(direction);
        }

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                localRotationValue = localRotationValue * q;
            else
                rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self)
                localRotationValue = localRotationValue * q;
            else
                rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Anchors and pivot are not modelled: the anchored position is just the local position.
        /// Unity measures it from the anchors' reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>
        /// The rect is always centred on the pivot and sized by sizeDelta, which in Unity holds
        /// only for a middle pivot with anchors that meet.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
    }

    public class YieldInstruction
    {
        internal virtual bool KeepWaiting => false;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal override bool KeepWaiting => !done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    /// <summary>
    /// There is no timeScale here: Host sets deltaTime and unscaledDeltaTime to the same fixed
    /// frame step, so WaitForSecondsRealtime is timed on Time.time like WaitForSeconds.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(message?.ToString());
        public static void LogWarning(object message) => Host.Print("Warning: " + message);
        public static void LogError(object message) => Host.Print("Error: " + message);
    }

    // Kept in memory for the run, as on a fresh install.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        /// <summary>
        /// Only a log line is written; nothing is opened on a device.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log($"[device] open URL {url}");

        /// <summary>
        /// A fixed value, not the identifier from the project's player settings.
        /// </summary>
        public static string identifier => "com.studio.game";
    }

    public static class Handheld
    {
        /// <summary>
        /// Only a log line is written; the device does not vibrate.
        /// </summary>
        public static void Vibrate() => Debug.Log("[device] vibrate");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class SelectionBaseAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored: adding a component here never adds the component it
        /// requires, as Unity does.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order) { this.order = order; }

        public int order { get; }
    }

    // The host program's side of the engine: the scene registry, the frame loop and the clock.
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(float at, Object owner, Action action)> timers = new List<(float, Object, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        private static int loading;

        public static float FrameRate { get; set; } = 60f;

        // Everything scripts print through Debug; the example and tests may listen.
        public static event Action<string> Logged;

        // Raised every frame after Updates and coroutines, before LateUpdate (tweens advance here).
        internal static event Action Frame;

        internal static void Print(string line)
        {
            if (Logged != null)
                Logged(line);
            else
                Console.WriteLine(line);
        }

        // Clears the scene, the clock and PlayerPrefs: a fresh install and an empty scene.
        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList())
                DestroyNow(go);
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            timers.Clear();
            deferred.Clear();
            loading = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            PlayerPrefs.DeleteAll();
            DG.Tweening.TweenManager.Clear();
            UnityEngine.Purchasing.StandInStore.Clear();
            Resources.Clear();
        }

        // Builds a scene as Unity loads one: the objects made and wired inside `build` get Awake and OnEnable only
        // after it returns (serialized fields are set by then), in [DefaultExecutionOrder] order.
        public static void LoadScene(Action build)
        {
            loading++;
            try
            {
                build();
            }
            finally
            {
                loading--;
            }
            if (loading > 0)
                return;
            var batch = deferred.OrderBy(Order).ToList();
            deferred.Clear();
            foreach (var behaviour in batch)
                if (behaviour.gameObject.activeInHierarchy && !behaviour.awoken)
                    Awake(behaviour);
            foreach (var behaviour in batch)
                if (behaviour.isActiveAndEnabled && !behaviour.onEnableCalled)
                    Enable(behaviour);
        }

        // Creates an object with a component, as a scene holds it: null serialized engine-type fields get blank
        // placeholder objects (children of this one), the stand-in of the scene's wiring and of missing art.
        public static T Create<T>(string name, Transform parent = null) where T : Component
        {
            T component = null;
            LoadScene(() =>
            {
                var go = new GameObject(name);
                if (parent != null)
                    go.transform.SetParent(parent, false);
                component = go.AddComponent<T>();
                Fill(component);
            });
            return component;
        }

        public static void Fill(object target)
        {
            for (var type = target.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(target) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField))) || field.IsDefined(typeof(NonSerializedAttribute)))
                        continue;
                    var placeholder = Placeholder(field.FieldType, field.Name, (target as Component)?.transform);
                    if (placeholder != null)
                        field.SetValue(target, placeholder);
                }
            }
        }

        private static object Placeholder(Type type, string name, Transform parent)
        {
            if (type == typeof(string))
                return "";
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            // A serialized UnityEvent is never null in a scene.
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type) && !type.IsAbstract)
                return Activator.CreateInstance(type);
            if (type.Assembly != typeof(Object).Assembly || type.IsAbstract || type.IsInterface)
                return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name);
                go.transform.SetParent(parent, false);
                if (type == typeof(GameObject))
                    return go;
                if (type == typeof(Transform))
                    return go.transform;
                var component = go.AddComponent(type);
                Fill(component);
                return component;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            return null;
        }

        // Finds an object by its path ("Canvas/Shop", or the end of one: "Shop"), inactive ones too, as a scene
        // editor sees them; the shallowest match wins, an active one before an inactive one.
        public static GameObject Find(string path) =>
            objects.Where(g => !g.destroyed && ("/" + PathOf(g.transform)).EndsWith("/" + path))
                .OrderBy(g => PathOf(g.transform).Count(ch => ch == '/')).ThenBy(g => !g.activeInHierarchy).FirstOrDefault();

        public static string PathOf(Transform t) => t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;

        // Runs frames on the host clock for the given seconds (at least one frame).
        public static void Step(float seconds)
        {
            var dt = 1f / FrameRate;
            var frames = Math.Max(1, (int)Math.Ceiling(seconds * FrameRate - 1e-4));
            for (var i = 0; i < frames; i++)
                RunFrame(dt);
        }

        private static void RunFrame(float dt)
        {
            Time.deltaTime = dt;
            Time.unscaledDeltaTime = dt;
            Time.time += dt;
            Time.frameCount++;

            var behaviours = AllComponents().OfType<MonoBehaviour>().OrderBy(Order).ToList();
            foreach (var b in behaviours)
            {
                if (b.isActiveAndEnabled && !b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            foreach (var b in behaviours)
                if (b.isActiveAndEnabled && b.started)
                    Call(b, "Update", null);
            foreach (var c in AllComponents().OfType<Behaviour>().Where(c => !(c is MonoBehaviour) && c.isActiveAndEnabled).ToList())
                c.EngineUpdate();

            foreach (var timer in timers.Where(t => t.at <= Time.time + 1e-5f).ToList())
            {
                timers.Remove(timer);
                if (timer.owner is null || timer.owner)
                    timer.action();
            }
            foreach (var c in coroutines.ToList())
                if (!c.done && Ready(c))
                    Resume(c);
            coroutines.RemoveAll(c => c.done);

            Frame?.Invoke();

            foreach (var b in behaviours)
                if (b.isActiveAndEnabled && b.started)
                    Call(b, "LateUpdate", null);
            FlushDestroy();
        }

        internal static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var obj in batch)
                    DestroyNow(obj);
            }
        }

        internal static IEnumerable<Component> AllComponents() => objects.Where(g => !g.destroyed).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();

        private static int Order(MonoBehaviour b) => b.GetType().GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour b)
            {
                if (loading > 0)
                    deferred.Add(b);
                else if (b.gameObject.activeInHierarchy)
                {
                    Awake(b);
                    if (b.isActiveAndEnabled)
                        Enable(b);
                }
            }
        }

        private static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Call(b, "Awake", null);
        }

        private static void Enable(MonoBehaviour b)
        {
            b.onEnableCalled = true;
            Call(b, "OnEnable", null);
        }

        private static void Disable(MonoBehaviour b)
        {
            if (!b.onEnableCalled)
                return;
            b.onEnableCalled = false;
            Call(b, "OnDisable", null);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            var behaviours = new List<MonoBehaviour>();
            Gather(go, behaviours, true);
            if (active)
            {
                foreach (var b in behaviours)
                {
                    if (loading > 0)
                    {
                        if (!deferred.Contains(b))
                            deferred.Add(b);
                        continue;
                    }
                    if (!b.awoken)
                        Awake(b);
                    if (b.isActiveAndEnabled && !b.onEnableCalled)
                        Enable(b);
                }
            }
            else
            {
                foreach (var b in behaviours)
                {
                    Disable(b);
                    StopCoroutines(b);
                }
            }
        }

        // The root is gathered even when it was just deactivated itself (its OnDisable is still due).
        private static void Gather(GameObject go, List<MonoBehaviour> found, bool root = false)
        {
            if ((!go.activeSelfValue && !root) || go.destroyed)
                return;
            found.AddRange(go.components.OfType<MonoBehaviour>().Where(b => !b.destroyed));
            foreach (var child in go.transform.children.ToList())
                Gather(child.gameObject, found);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || !b.gameObject.activeInHierarchy || loading > 0)
                return;
            if (b.enabledValue)
            {
                if (!b.awoken)
                    Awake(b);
                Enable(b);
            }
            else
                Disable(b);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            // Destroying a Transform here destroys its whole game object, whereas Unity refuses to
            // destroy a Transform component and logs an error.
            if (obj is Transform t)
                obj = t.gameObject;
            if (obj is GameObject go)
            {
                // As in Unity, the whole hierarchy gets OnDisable before any of it is destroyed.
                if (go.activeInHierarchy)
                    ActiveChanged(go, false);
                foreach (var child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList())
                    DestroyComponent(c, go.activeInHierarchy);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                DestroyComponent(component, component.gameObject.activeInHierarchy);
                component.gameObject.components.Remove(component);
            }
            else
                obj.destroyed = true;
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour b)
            {
                if (active)
                    Disable(b);
                StopCoroutines(b);
                CancelInvokes(b);
                if (b.awoken)
                    Call(b, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        // Calls a message method by name (private ones too); false when the object has none.
        internal static bool Call(object target, string methodName, object value)
        {
            var method = Find(target.GetType(), methodName, value != null);
            if (method == null)
                return false;
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                var result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb && methodName != "GetEnumerator")
                    StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // As in Unity, an exception in a message is logged and the frame goes on.
                Print($"Exception: {e.InnerException.GetType().Name}: {e.InnerException.Message} (in {target.GetType().Name}.{methodName})");
            }
            return true;
        }

        private static MethodInfo Find(Type type, string name, bool withArgument)
        {
            var key = (type, name + (withArgument ? "/1" : "/0"));
            if (methods.TryGetValue(key, out var cached))
                return cached;
            MethodInfo found = null;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod).ToList();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0)) ?? candidates.FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        internal static void Schedule(float delay, Object owner, Action action) => timers.Add((Time.time + delay, owner, action));

        internal static void CancelInvokes(MonoBehaviour owner) => timers.RemoveAll(t => ReferenceEquals(t.owner, owner));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
                coroutine.done = true;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && c.stack.Contains(routine)))
                c.done = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.owner, owner)))
                c.done = true;
        }

        private static bool Ready(Coroutine c)
        {
            if (c.frame >= Time.frameCount)
                return false;
            switch (c.waitingOn)
            {
                case WaitForSeconds _:
                case WaitForSecondsRealtime _:
                    return Time.time + 1e-5f >= c.resumeAt;
                case YieldInstruction y:
                    return !y.KeepWaiting;
                default:
                    return true;
            }
        }

        private static void Resume(Coroutine c)
        {
            if (!c.owner || !c.owner.gameObject.activeInHierarchy)
            {
                c.done = true;
                return;
            }
            c.waitingOn = null;
            c.frame = Time.frameCount;
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Print($"Exception: {e.GetType().Name}: {e.Message} (in a coroutine of {c.owner.GetType().Name})");
                    break;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingOn = current;
                if (current is WaitForSeconds w)
                    c.resumeAt = Time.time + w.seconds;
                else if (current is WaitForSecondsRealtime r)
                    c.resumeAt = Time.time + r.seconds;
                return;
            }
            c.done = true;
        }

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original is null || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (T)CloneObject(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            var clone = default(GameObject);
            loading++;
            try
            {
                clone = CloneHierarchy(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Value is Component c && !(c is Transform))
                        Remap(c, map);
                if (parent != null)
                    clone.transform.SetParent(parent, false);
                if (position.HasValue)
                    clone.transform.position = position.Value;
                if (rotation.HasValue)
                    clone.transform.rotation = rotation.Value;
            }
            finally
            {
                loading--;
            }
            if (loading == 0)
            {
                var batch = deferred.ToList();
                deferred.Clear();
                foreach (var b in batch.Where(b => b.gameObject.activeInHierarchy))
                {
                    Awake(b);
                    if (b.isActiveAndEnabled)
                        Enable(b);
                }
            }
            return (T)map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            go.activeSelfValue = source.activeSelfValue;
            map[source] = go;
            var t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source.transform] = t;
            foreach (var component in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var copy = (Component)CloneObject(component);
                copy.gameObject = go;
                if (copy is MonoBehaviour mb)
                {
                    mb.awoken = false;
                    mb.started = false;
                    mb.onEnableCalled = false;
                }
                go.components.Add(copy);
                map[component] = copy;
                if (copy is MonoBehaviour b)
                    deferred.Add(b);
            }
            foreach (var child in source.transform.children.ToList())
            {
                var childClone = CloneHierarchy(child.gameObject, map);
                childClone.transform.SetParent(t, false);
            }
            return go;
        }

        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static object CloneObject(object original) => memberwiseClone.Invoke(original, null);

        // Points references to objects inside the cloned hierarchy at their clones (also inside arrays and lists).
        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var type = c.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.FieldType.IsValueType && !field.IsInitOnly)
                        field.SetValue(c, Copy(field.GetValue(c), map));
                }
            }
        }

        // As Unity serialises a copy: engine objects inside the copied hierarchy become their copies, and arrays, lists and
        // the project's [Serializable] classes are copied with their contents.
        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array array:
                    var copy = (Array)array.Clone();
                    for (var i = 0; i < copy.Length; i++)
                        copy.SetValue(Copy(copy.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var items = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        items.Add(Copy(item, map));
                    return items;
            }
            var type = value?.GetType();
            if (type == null || type.IsValueType || type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false))
                return value;
            var clone = Activator.CreateInstance(type, true);
            for (var t = type; t != null; t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(clone, Copy(field.GetValue(value), map));
            return clone;
        }
    }
}
