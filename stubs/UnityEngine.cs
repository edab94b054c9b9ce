// Stand-in for Unity's engine objects (not Unity's code): objects, components, transforms and
// behaviours, with only the members that src/ calls. The engine side lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool pendingDestroy;

        public virtual string name { get; set; }

        private static bool IsNull(Object o) => o is null || o.destroyed;

        /// <summary>A destroyed object equals null and is false, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsNull(this);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// This gives the bare name, while Unity's ToString adds the type in brackets after it.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static GameObject Instantiate(GameObject original) => Engine.Instantiate(original);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Instantiate(original, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Sync(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        private bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            if (Engine.loading != null)
            {
                isPrefab = true;
                Engine.loading.Add(this);
            }
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform)) AddComponent(type);
            }
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);
        internal bool Doomed => pendingDestroy || (transform.parent != null && transform.parent.gameObject.Doomed);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
                Engine.Sync(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default;
        }

        /// <summary>This object's components, then those of its active children, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            foreach (Component component in components)
            {
                if (component is T t) found.Add(t);
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf) child.gameObject.Collect(found);
            }
        }

        /// <summary>Calls the method of that name on each behaviour of this object, as the host
        /// delivers triggers and animation events.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour) Engine.Call(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                if (this is MonoBehaviour behaviour) Engine.Sync(behaviour);
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool isOn;
        internal bool started;
        /// <summary>Called once when the behaviour is next disabled or destroyed.</summary>
        internal Action disabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => Engine.coroutines.Remove(coroutine);

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(coroutine => coroutine.owner == (object)this);
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        /// <summary>Kept as is: a parent's rotation is not applied to its children.</summary>
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>The parent's position plus the local one; parents' rotation and scale are left out.</summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.Sync(gameObject);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            var instance = new T { name = typeof(T).Name };
            // Only OnEnable is called here, while Unity calls Awake and then OnEnable on a new
            // ScriptableObject.
            Engine.Call(instance, "OnEnable");
            return instance;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private int resumeFrame;
        private float resumeTime;
        private bool realtime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready => Time.frameCount >= resumeFrame && (realtime ? Time.realtimeSinceStartup : Time.time) >= resumeTime;

        /// <summary>Runs to the next yield; what it yields sets when it runs again, at the
        /// earliest on the next frame.</summary>
        internal void Step()
        {
            if (!routine.MoveNext())
            {
                Engine.coroutines.Remove(this);
                return;
            }
            resumeFrame = Time.frameCount + 1;
            realtime = routine.Current is WaitForSecondsRealtime;
            // Any yield other than the two waits resumes on the next frame. Here a yielded
            // IEnumerator is not run and a yielded Coroutine is not waited for, while Unity runs
            // the first as a nested coroutine and waits for the second to finish.
            resumeTime = routine.Current switch
            {
                WaitForSeconds wait => Time.time + wait.seconds,
                WaitForSecondsRealtime wait => Time.realtimeSinceStartup + wait.seconds,
                _ => 0f,
            };
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, while Unity draws it above the field in the Inspector.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }
}
