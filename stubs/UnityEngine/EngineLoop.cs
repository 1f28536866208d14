// Stand-in for the engine's player loop, scene and message system. EngineLoop is not an
// engine name: it is what a host (the console start, the tests) drives: Step runs one frame,
// Clear empties the scene, the Set* methods feed input, and two paths name the Resources
// folder and the PlayerPrefs file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<Routine> s_Routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static string s_PrefsFile;

        /// <summary>Errors logged through Debug (exceptions of scripts included), for the host and tests.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Where Debug.Log lines go; null keeps them quiet.</summary>
        public static System.IO.TextWriter LogWriter;
        public static string ResourcesRoot = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string PrefsFile
        {
            get { return s_PrefsFile; }
            set { s_PrefsFile = value; PlayerPrefs.Load(); }
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeTime;
            public int resumeFrame;
        }

        #region input
        public static void SetMouse(Vector3 position, bool pressed) { Input.s_MousePosition = position; Input.s_Mouse = pressed; }
        public static void SetAcceleration(Vector3 acceleration) { Input.s_Acceleration = acceleration; }
        #endregion

        /// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, then the deferred destroys.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.s_Time += deltaTime;
            Time.frameCount++;
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.m_Started && IsLive(mb))
                {
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in live) if (mb.m_Started && IsLive(mb)) Call(mb, "Update");
            StepRoutines();
            foreach (MonoBehaviour mb in live) if (mb.m_Started && IsLive(mb)) Call(mb, "LateUpdate");
            FlushDestroys();
        }

        /// <summary>Empties the scene, the loaded resources, coroutines, time and input.</summary>
        public static void Clear()
        {
            foreach (GameObject go in s_Roots.ToArray()) MarkDestroyed(go);
            s_Roots.Clear();
            s_DestroyQueue.Clear();
            s_Routines.Clear();
            Resources.s_Cache.Clear();
            Errors.Clear();
            Time.s_Time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            SetMouse(Vector3.zero, false);
            SetAcceleration(Vector3.zero);
        }

        static bool IsLive(Behaviour b) { return !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject root in s_Roots.ToArray()) list.AddRange(root.GetComponentsInChildren<MonoBehaviour>(false));
            return list;
        }

        #region scene
        internal static void AddRoot(GameObject go) { go.m_InScene = true; s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { go.m_InScene = false; s_Roots.Remove(go); }

        internal static GameObject Find(string name)
        {
            foreach (GameObject root in s_Roots.ToArray())
            {
                GameObject found = FindIn(root, name);
                if (found != null) return found;
            }
            return null;
        }
        static GameObject FindIn(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            // Only a whole name matches, so a name that contains '/' finds just an object
            // literally called that; Unity's GameObject.Find reads '/' as a path through the
            // hierarchy.
            if (go.name == name) return go;
            foreach (Transform child in go.transform.m_Children)
            {
                GameObject found = FindIn(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            return c;
        }
        #endregion

        #region lifecycle
        /// <summary>Awake (once) and OnEnable for a component on an active object.</summary>
        internal static void Awaken(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.m_Destroyed) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy && !b.m_Destroyed) Call(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (active) Awaken(c);
                else if (c is Behaviour b && b.m_Awoken && b.enabled) Call(b, "OnDisable");
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) ActivationChanged(child.gameObject, active);
        }

        /// <summary>Calls a lifecycle method; an exception is logged, as the engine does.</summary>
        internal static void Call(Behaviour b, string method)
        {
            MethodInfo m = FindMethod(b.GetType(), method);
            if (m == null || m.GetParameters().Length != 0) return;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>The method of that name, looked up from the most derived type upward.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo found;
            if (s_Methods.TryGetValue((type, name), out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            s_Methods[(type, name)] = found;
            return found;
        }
        #endregion

        #region messages
        internal static void Send(GameObject go, string method, object value, bool hasValue, SendMessageOptions options, bool broadcast)
        {
            bool received = false;
            Deliver(go, method, value, hasValue, broadcast, ref received);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver! (" + go.name + ")");
        }

        static void Deliver(GameObject go, string method, object value, bool hasValue, bool broadcast, ref bool received)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), method);
                if (m == null) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    if (!hasValue || !(value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)))
                    {
                        Debug.LogError("Failed to call function " + method + " of class " + c.GetType().Name + ": the value does not fit " + pt.Name);
                        continue;
                    }
                    args = new[] { value };
                }
                try { m.Invoke(c, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            if (broadcast)
                foreach (Transform child in go.transform.m_Children.ToArray())
                    Deliver(child.gameObject, method, value, hasValue, true, ref received);
        }

        /// <summary>The single-parameter type of the receiver's method, or null (for widgets that adapt their value).</summary>
        public static Type ReceiverParameter(GameObject go, string method)
        {
            foreach (Component c in go.m_Components)
            {
                MethodInfo m = c is MonoBehaviour ? FindMethod(c.GetType(), method) : null;
                if (m != null) return m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType : null;
            }
            return null;
        }
        #endregion

        #region coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            // The first step runs at once even when the owner's object is inactive; Unity refuses
            // to start a coroutine on an inactive object and logs an error. Such a routine is then
            // dropped at the next StepRoutines.
            var r = new Routine { owner = owner, body = body };
            Advance(r);
            return new Coroutine();
        }

        static void Advance(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            s_Routines.Remove(r);
            if (!more) return;
            var wait = r.body.Current as WaitForSeconds;
            // Any yielded value other than WaitForSeconds (null, WaitForEndOfFrame, a nested
            // IEnumerator or Coroutine) just resumes on the next frame; Unity would wait for the
            // end of the frame or for the nested coroutine to finish.
            r.resumeTime = wait != null ? Time.s_Time + wait.m_Seconds - 1e-6 : 0;
            r.resumeFrame = Time.frameCount + 1;
            s_Routines.Add(r);
        }

        static void StepRoutines()
        {
            foreach (Routine r in s_Routines.ToArray())
            {
                if (r.owner.m_Destroyed || !r.owner.gameObject.activeInHierarchy) { s_Routines.Remove(r); continue; }
                if (Time.frameCount >= r.resumeFrame && Time.s_Time >= r.resumeTime) Advance(r);
            }
        }
        #endregion

        #region destroy
        internal static void DestroyLater(Object obj)
        {
            if (obj != null && !s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        static void FlushDestroys()
        {
            while (s_DestroyQueue.Count > 0)
            {
                Object obj = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            var comp = obj as Component;
            // Destroying a Transform destroys its whole GameObject here; Unity refuses to destroy
            // a Transform component and logs an error instead.
            if (comp is Transform) go = comp.gameObject;
            if (go != null)
            {
                NotifyDestroy(go, go.activeInHierarchy);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                else RemoveRoot(go);
                MarkDestroyed(go);
            }
            else if (comp != null)
            {
                NotifyDestroy(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.m_Components.Remove(comp);
                comp.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        static void NotifyDestroy(GameObject go, bool active)
        {
            active = active && go.m_ActiveSelf;
            foreach (Component c in go.m_Components.ToArray()) NotifyDestroy(c, active);
            foreach (Transform child in go.transform.m_Children.ToArray()) NotifyDestroy(child.gameObject, active);
        }

        /// <summary>OnDisable (where it was live) and OnDestroy, for a behaviour that was woken.</summary>
        static void NotifyDestroy(Component c, bool active)
        {
            if (!(c is Behaviour b) || !b.m_Awoken || b.m_Destroyed) return;
            if (active && b.enabled) Call(b, "OnDisable");
            Call(b, "OnDestroy");
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            foreach (Transform child in go.transform.m_Children) MarkDestroyed(child.gameObject);
        }
        #endregion

        #region instantiate
        /// <summary>
        /// Clones a GameObject tree (or a component's object, giving back the clone's matching
        /// component): serialized fields are copied, references into the tree are remapped.
        /// </summary>
        internal static Object Instantiate(Object original)
        {
            var comp = original as Component;
            GameObject source = comp != null ? comp.gameObject : original as GameObject;
            // Any other kind of Object comes back as the same instance, not a copy; Unity's
            // Instantiate clones such objects too.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(source, null, map, pairs);
            foreach (var pair in pairs) Serialization.CopyFields(pair.Key, pair.Value, map);
            clone.name = source.name + "(Clone)";
            AddRoot(clone);
            if (clone.activeInHierarchy) ActivationChanged(clone, true);
            return comp != null ? map[comp] : clone;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.name, false) { m_ActiveSelf = src.m_ActiveSelf };
            Transform st = src.transform, dt = dst.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            dt.m_Parent = parent;
            if (parent != null) parent.m_Children.Add(dt);
            map[src] = dst;
            map[st] = dt;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component d = Attach(dst, c.GetType());
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            foreach (Transform child in st.m_Children)
                if (!child.m_Destroyed) CloneTree(child.gameObject, dt, map, pairs);
            return dst;
        }
        #endregion
    }
}
