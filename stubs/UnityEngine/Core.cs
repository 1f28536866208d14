// Stand-in for the engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, Collider): only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = string.Empty;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_Destroyed, bNull = b is null || b.m_Destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.m_Destroyed; }
        /// <summary>
        /// Equals compares references only, so a destroyed object's Equals(null) is false here,
        /// while the == operator above says it is null; Unity's Equals follows the same null rule
        /// as ==.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives just the name, unlike Unity, where ToString adds the type in brackets after the
        /// name.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { EngineLoop.DestroyLater(obj); }
        public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }
        public static Object Instantiate(Object original) { return EngineLoop.Instantiate(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Instantiate(original); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;   // set on scene roots; prefab templates are outside the scene

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_Components.Add(new Transform { m_GameObject = this });
            if (inScene) EngineLoop.AddRoot(this);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed) return false;
                Transform p = transform.m_Parent;
                return p == null ? m_InScene : p.gameObject.activeInHierarchy;
            }
        }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (before != activeInHierarchy) EngineLoop.ActivationChanged(this, !before);
        }

        public static GameObject Find(string name) { return EngineLoop.Find(name); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = EngineLoop.Attach(this, type);
            if (activeInHierarchy) EngineLoop.Awaken(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.m_Children) Collect(child.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName) { EngineLoop.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, false); }
        public void SendMessage(string methodName, object value) { EngineLoop.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, false); }
        public void SendMessage(string methodName, SendMessageOptions options) { EngineLoop.Send(this, methodName, null, false, options, false); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineLoop.Send(this, methodName, value, true, options, false); }
        public void BroadcastMessage(string methodName) { EngineLoop.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, true); }
        public void BroadcastMessage(string methodName, object value) { EngineLoop.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, true); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { EngineLoop.Send(this, methodName, null, false, options, true); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { EngineLoop.Send(this, methodName, value, true, options, true); }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public Collider collider { get { return m_GameObject.collider; } }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object value) { m_GameObject.BroadcastMessage(methodName, value); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool m_Awoken, m_Started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Awoken && m_GameObject != null && m_GameObject.activeInHierarchy)
                    EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(string methodName)
        {
            var m = EngineLoop.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Quaternion rotation { get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; } }
        public Vector3 position { get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(localScale, p);
        }

        /// <summary>Re-parenting keeps the local values; the scripts set them right after.</summary>
        public Transform parent
        {
            get { return m_Parent; }
            // Unity's parent setter keeps the world position and rewrites localPosition,
            // localRotation and localScale to match the new parent; here the local values stay as
            // they were, so the world position moves with the new parent.
            set
            {
                if (m_Parent == value) return;
                GameObject go = gameObject;
                bool before = go.activeInHierarchy;
                if (m_Parent != null) m_Parent.m_Children.Remove(this);
                else EngineLoop.RemoveRoot(go);
                m_Parent = value;
                if (value != null) value.m_Children.Add(this);
                else EngineLoop.AddRoot(go);
                if (before != go.activeInHierarchy) EngineLoop.ActivationChanged(go, !before);
            }
        }

        /// <summary>Finds a child by name or by a path of names, inactive children included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_Children.Find(c => c.name == part && !c.m_Destroyed);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }
}
