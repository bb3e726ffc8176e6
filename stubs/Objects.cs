// Stand-in for Unity's scene objects (UnityEngine), not the engine: only the members the game's
// scripts call, with the engine's loop as the stand-in-only Engine.RunFrame.
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object tests false and equals null.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0) => Engine.Later(t, null, () => Engine.Kill(obj));
        public static void DontDestroyOnLoad(Object target) {}
        /// <summary>
        /// Accepts only a GameObject and copies just its components. Unity can also clone a
        /// component or any other Object.
        /// </summary>
        public static Object Instantiate(Object original) => ((GameObject)original).Clone();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        /// <summary>
        /// Searches only the MonoBehaviours on active objects, so other component types give an
        /// empty array, unlike Unity.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) {
            var found = Engine.Behaviours().Where(type.IsInstanceOfType).ToArray();
            var typed = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return typed;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        internal Component CopyTo(GameObject owner) {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component {
        public void Invoke(string methodName, float time) => Engine.Later(time, this, () => Call(methodName));
        public void CancelInvoke() => Engine.Cancel(this);

        // Unity calls its messages whatever their access.
        internal void Call(string methodName, params object[] args) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public sealed class GameObject : Object {
        private readonly List<Component> _components = new();
        public Transform transform { get; } = new();
        public bool activeSelf { get; private set; } = true;

        public GameObject() : this("New Game Object") {}
        public GameObject(string name) {
            this.name = name;
            Engine.Scene.Add(this);
        }

        /// <summary>
        /// Only sets the flag. Unity also sends OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => _components.Where(c => c).OfType<T>().ToArray();

        /// <summary>
        /// Unity calls Awake at once when a component is added to an active object. Here Awake
        /// waits for the next Engine.RunFrame.
        /// </summary>
        public Component AddComponent(Type componentType) {
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            _components.Add(component);
            return component;
        }

        public void SendMessage(string methodName, object value = null) {
            foreach (var behaviour in GetComponents<MonoBehaviour>()) {
                behaviour.Call(methodName, value == null ? [] : [value]);
            }
        }

        // Like Unity's, it finds only active objects.
        public static GameObject Find(string name) => Engine.Scene.FirstOrDefault(g => g && g.activeSelf && g.name == name);

        internal GameObject Clone() {
            var copy = new GameObject(name + "(Clone)") { activeSelf = activeSelf };
            copy._components.AddRange(_components.Select(c => c.CopyTo(copy)));
            return copy;
        }

        internal void Kill() {
            destroyed = true;
            _components.ForEach(c => c.destroyed = true);
        }
    }

    public sealed class Transform {
        public Transform parent;
        public Vector3 localPosition;
    }

    public struct Vector3 {
        public float x, y, z;
        public static Vector3 zero => new();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute {
        public AddComponentMenu(string menuName) {}
    }

    /// <summary>
    /// Stand-in only, not Unity's API: plays the engine's loop for the example and the tests.
    /// </summary>
    public static class Engine {
        internal static readonly List<GameObject> Scene = new();
        private static readonly List<(float due, MonoBehaviour owner, Action act)> _timers = new();
        private static readonly HashSet<MonoBehaviour> _awoken = new(), _started = new();
        private static float _time;

        internal static List<MonoBehaviour> Behaviours() =>
            Scene.Where(g => g && g.activeSelf).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

        internal static void Later(float delay, MonoBehaviour owner, Action act) => _timers.Add((_time + delay, owner, act));
        internal static void Cancel(MonoBehaviour owner) => _timers.RemoveAll(t => ReferenceEquals(t.owner, owner));

        internal static void Kill(Object obj) {
            if (obj is GameObject gameObject) { gameObject.Kill(); } else { obj.destroyed = true; }
        }

        /// <summary>
        /// Runs one frame that ends the given seconds later: Awake on the behaviours not yet woken,
        /// then Start on those not yet started, then the due Invokes and Destroys, then OnGUI.
        /// </summary>
        public static void RunFrame(float seconds) {
            _time += seconds;
            foreach (var b in Behaviours().Where(_awoken.Add)) { b.Call("Awake"); }
            foreach (var b in Behaviours().Where(b => _awoken.Contains(b) && _started.Add(b))) { b.Call("Start"); }
            foreach (var timer in _timers.Where(t => t.due <= _time).OrderBy(t => t.due).ToList()) {
                if (_timers.Remove(timer)) { timer.act(); }
            }
            foreach (var b in Behaviours()) { b.Call("OnGUI"); }
        }

        /// <summary>
        /// Destroys every object and pending call, for a test to start from an empty scene.
        /// </summary>
        public static void Clear() {
            Scene.ForEach(g => g.Kill());
            Scene.Clear();
            _timers.Clear();
        }
    }
}
