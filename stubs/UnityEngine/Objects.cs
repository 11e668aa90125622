// Stand-in for Unity's object model: objects, game objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model with plain lists and flags: each game object's first component
    /// is its transform, and destruction only sets a flag that makes == report null. Activation,
    /// enabling and parenting call into Engine for the lifecycle messages.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static void Destroy(Object obj) { if (obj is not null) Engine.destroyQueue.Add(obj); }
        public static void DontDestroyOnLoad(Object obj) { Engine.GameObjectOf(obj).keep = true; }
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static Object Instantiate(Object original) => Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Unlike Unity, which appends the type in parentheses, this gives the bare name.
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true, keep, asset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            asset = Engine.loadingAsset;
            components.Add(new RectTransform { gameObject = this });
            if (!asset) Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!asset && activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Engine.Subtree(this, includeInactive).SelectMany(o => o.GetComponents<T>()).ToArray();

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            var before = Engine.Subtree(this, false).ToList();
            activeSelfField = value;
            if (asset) return;
            if (value) Engine.Activate(Engine.Subtree(this, false).ToList());
            else Engine.Deactivate(before);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var received = false;
            foreach (var c in components.ToList()) received |= Engine.Call(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so a broadcast that reaches no receiver never logs
            // an error, unlike Unity with RequireReceiver.
            foreach (var o in Engine.Subtree(this, false).ToList()) o.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Only an exact name is matched; unlike Unity, a name containing '/' is not followed as a
        /// hierarchy path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, value, options);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get => parentField; set => SetParent(value); }
        public Transform root => parentField == null ? this : parentField.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>
        /// No world transform exists, so worldPositionStays is ignored and the local values stay
        /// unchanged; Unity with true would adjust them to keep the world position.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var wasActive = gameObject.activeInHierarchy;
            var before = Engine.Subtree(gameObject, false).ToList();
            parentField?.children.Remove(this);
            parentField = newParent;
            newParent?.children.Add(this);
            if (gameObject.asset || wasActive == gameObject.activeInHierarchy) return;
            if (wasActive) Engine.Deactivate(before); else Engine.Activate(Engine.Subtree(gameObject, false).ToList());
        }

        /// <summary>A child by name, or a path of names split by '/'.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => !c.gameObject.destroyed && c.name == part);
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);
        public void SetAsLastSibling() { if (parentField == null) return; parentField.children.Remove(this); parentField.children.Add(this); }
        /// <summary>
        /// A root transform always gives 0 here, unlike Unity, which gives its index among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parentField == null ? 0 : parentField.children.IndexOf(this);
    }

    /// <summary>Every transform of the stand-in is a RectTransform.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        /// <summary>
        /// Unlike Unity, anchors are not modelled, so the rect comes from sizeDelta and pivot
        /// alone, matching Unity only when the anchors coincide.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true, awoken;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null));
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
        /// <summary>
        /// Because Invoke runs as a coroutine here, StopAllCoroutines also cancels it; in Unity
        /// StopAllCoroutines leaves pending Invoke calls alone.
        /// </summary>
        public void Invoke(string methodName, float time) => StartCoroutine(Engine.Delayed(this, methodName, time));
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal double resumeAt;
        internal int lastFrame;
        internal bool done;
    }
}
