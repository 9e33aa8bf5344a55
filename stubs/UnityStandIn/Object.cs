// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms.
// EngineHost runs their messages; this is not Unity's code, only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { EngineHost.Destroy(obj, false); }
        public static void DestroyImmediate(Object obj) { EngineHost.Destroy(obj, true); }
        /// <summary>
        /// Does nothing in this stub. In Unity it keeps the object alive when a new scene is
        /// loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            Component component = original as Component;
            GameObject copy = Cloner.Clone(component != null ? component.gameObject : (GameObject)(Object)original, parent);
            return component != null ? (T)(Object)copy.components[component.gameObject.components.IndexOf(component)] : (T)(Object)copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return EngineHost.AllObjects(true).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeFlag = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            EngineHost.roots.Add(this);
            foreach (Type type in types.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get { return activeFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeFlag != value)
            {
                activeFlag = value;
                EngineHost.Refresh(this);
            }
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            EngineHost.Refresh(this);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T GetComponentInChildren<T>()
        {
            // Unity returns a component only from an active GameObject. This stub returns this
            // object's own component even when the object is inactive, and skips only those
            // children whose own activeSelf is false.
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null && child.gameObject.activeSelf)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            // Neither this object nor its parents are checked for being active, while Unity by
            // default returns only components on active GameObjects.
            return found == null && transform.parent != null ? transform.parent.gameObject.GetComponentInParent<T>() : found;
        }

        /// <summary>Calls the method on every script of this object that has it, as an animation event does.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToList())
            {
                EngineHost.Send(c, methodName);
            }
        }

        public static GameObject Find(string name)
        {
            // Compares the whole name only, while Unity also takes a path such as "Parent/Child".
            return EngineHost.AllObjects(true).FirstOrDefault(g => g.name == name);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledFlag = true, awoken, running, started;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                enabledFlag = value;
                EngineHost.Refresh(owner);
            }
        }

        public bool isActiveAndEnabled { get { return running; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
        public void Invoke(string methodName, float time) { EngineHost.Invoke(this, methodName, time); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object
    {
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        /// <summary>
        /// Only adds up the local positions along the parent chain, while Unity's world position
        /// also applies each parent's rotation and scale.
        /// </summary>
        public Vector3 position { get { return parent == null ? localPosition : parent.position + localPosition; } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                EngineHost.roots.Remove(gameObject);
            }
            // localPosition is left as it is, so the world position changes. Unity's
            // SetParent(parent) keeps the world position by default and changes localPosition
            // instead.
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                EngineHost.roots.Add(gameObject);
            }
            EngineHost.Refresh(gameObject);
        }

        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Looks only at direct children with the exact name, while Unity's Transform.Find also
        /// follows a path such as "Child/Grandchild".
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        public void SetAsLastSibling()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    /// <summary>
    /// A UI rect: anchors, pivot, anchored position and size, with offsets and rect worked out from
    /// them and the parent's rect.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition, sizeDelta = new Vector2(100, 100), pivot = new Vector2(0.5f, 0.5f);

        public Rect rect
        {
            get
            {
                RectTransform p = parent as RectTransform;
                Vector2 size = p == null ? sizeDelta : new Vector2(p.rect.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, p.rect.height * (anchorMax.y - anchorMin.y) + sizeDelta.y);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set
            {
                Vector2 change = value - offsetMin;
                sizeDelta = sizeDelta - change;
                anchoredPosition = anchoredPosition + new Vector2(change.x * (1 - pivot.x), change.y * (1 - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y)); }
            set
            {
                Vector2 change = value - offsetMax;
                sizeDelta = sizeDelta + change;
                anchoredPosition = anchoredPosition + new Vector2(change.x * pivot.x, change.y * pivot.y);
            }
        }
    }
}
