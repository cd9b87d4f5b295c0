// Stand-in for the Unity player (engine stand-in: plain): the object list, the frame loop in Unity's order
// (Awake/OnEnable, Start, FixedUpdate + physics step, Update, coroutines, LateUpdate, OnGUI, end-of-frame destroys),
// scene loading through registered builders, and the script messages sent by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> s_Destroys = new List<(Object, double)>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_Methods = new Dictionary<(Type, string, Type), MethodInfo>();
        static readonly List<Action> s_InUpdate = new List<Action>();
        static string s_PendingLevel;
        static bool s_InFrame;
        static string s_DataRoot = "data";

        internal static double s_Time, s_FixedTime, s_Realtime;
        internal static bool s_InFixed;
        internal static int s_FrameCount;

        public static int ScreenWidth = 1280, ScreenHeight = 720;
        public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;

        /// <summary>Folder holding persistent/ (persistentDataPath) and streaming/ (streamingAssetsPath).</summary>
        public static string DataRoot { get { return s_DataRoot; } set { s_DataRoot = value; PlayerPrefs.s_Prefs = null; } }

        /// <summary>The live GameObjects, in creation order.</summary>
        public static GameObject[] AllObjects { get { return s_Objects.ToArray(); } }

        /// <summary>A fresh player: no objects, time 0, no keys, 1280x720 desktop, preferences read again from the file.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear(); s_Coroutines.Clear(); s_Destroys.Clear(); s_InUpdate.Clear();
            s_PendingLevel = null; s_InFrame = false; s_InFixed = false;
            s_Time = s_FixedTime = s_Realtime = 0; s_FrameCount = 0;
            Time.timeScale = 1f;
            ScreenWidth = 1280; ScreenHeight = 720; Platform = RuntimePlatform.WindowsPlayer;
            Input.Reset();
            PlayerPrefs.s_Prefs = null;
            Application.loadedLevelName = "";
            Network.Reset();
        }

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

        public static void LoadLevel(string name)
        {
            if (s_InFrame) { s_PendingLevel = name; return; }
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.m_Parent == null && !go.m_KeepOnLoad) DestroyNow(go);
            Application.loadedLevelName = name;
            if (s_Scenes.TryGetValue(name, out Action build)) build();
            else Console.WriteLine("scene " + name + " has no scripts: empty");
            Console.WriteLine("loaded level " + name);
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static void PressKey(KeyCode key) { Input.s_Pressed.Add(key); }
        public static void HoldKey(KeyCode key, bool down) { if (down) Input.s_Held.Add(key); else Input.s_Held.Remove(key); }
        /// <summary>Mouse X / Mouse Y axes for the next frame.</summary>
        public static void MouseAxes(float dx, float dy) { Input.s_NextMouse = new Vector2(dx, dy); }
        /// <summary>Runs in the next frame after the scripts' Update, where NGUI's UICamera raises its clicks.</summary>
        public static void InNextUpdate(Action input) { s_InUpdate.Add(input); }

        static void Frame()
        {
            s_InFrame = true;
            s_FrameCount++;
            s_Time += Time.deltaTime;
            // Real time here advances a fixed 1/60 s every frame, whatever the wall clock does,
            // whereas Unity's real time follows the actual clock.
            s_Realtime += 1.0 / 60.0;
            Input.NextFrame();

            foreach (MonoBehaviour b in Running())
                if (!b.m_Started && b.m_Running) { b.m_Started = true; Call(b, "Start", null, false); }

            // Fixed steps catch up to the frame time with no limit, while Unity caps how much time
            // one frame may hand to fixed steps through Time.maximumDeltaTime.
            while (s_FixedTime + Time.fixedDeltaTime <= s_Time + 1e-9)
            {
                s_FixedTime += Time.fixedDeltaTime;
                s_InFixed = true;
                foreach (MonoBehaviour b in Running()) if (b.m_Started && b.m_Running) Call(b, "FixedUpdate", null, false);
                Physics.Simulate(Time.fixedDeltaTime);
                s_InFixed = false;
            }

            foreach (MonoBehaviour b in Running()) if (b.m_Started && b.m_Running) Call(b, "Update", null, false);
            foreach (Action input in s_InUpdate.ToArray()) input();
            s_InUpdate.Clear();

            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || !co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; s_Coroutines.Remove(co); continue; }
                if (co.m_SteppedFrame == s_FrameCount) continue;
                // Only WaitForSeconds and an unfinished Coroutine hold a coroutine back; any other
                // yielded object resumes it after the next frame's Update, unlike Unity, where
                // WaitForFixedUpdate and WaitForEndOfFrame resume at the fixed step and at the end
                // of the frame.
                if (co.m_Wait is WaitForSeconds && s_Time + 1e-6 < co.m_WakeTime) continue;
                if (co.m_Wait is Coroutine inner && !inner.m_Done) continue;
                Step(co);
                if (co.m_Done) s_Coroutines.Remove(co);
            }

            // As in Unity, what is destroyed during the Update loop is gone before LateUpdate.
            DestroyDue();
            foreach (MonoBehaviour b in Running()) if (b.m_Started && b.m_Running) Call(b, "LateUpdate", null, false);
            // OnGUI is called once per frame with no event, while Unity calls it at least for the
            // layout and repaint events and again for each input event.
            foreach (MonoBehaviour b in Running()) if (b.m_Started && b.m_Running) Call(b, "OnGUI", null, false);

            DestroyDue();
            s_InFrame = false;
            if (s_PendingLevel != null) { string level = s_PendingLevel; s_PendingLevel = null; LoadLevel(level); }
        }

        static List<MonoBehaviour> Running()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                        if (c is MonoBehaviour b && b.enabled) list.Add(b);
            return list;
        }

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static Type FindType(string className)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (string name in new[] { className, "UnityEngine." + className, "UnityEngine.UI." + className })
                {
                    Type t = a.GetType(name, false);
                    if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
                }
            return null;
        }

        // Awake (always, once the object is active) then OnEnable when the behaviour is enabled.
        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                if (b is MonoBehaviour mb) Call(mb, "Awake", null, false);
            }
            if (b.enabled && b.gameObject.activeInHierarchy) SetRunning(b, true);
        }

        internal static void SetRunning(Behaviour b, bool on)
        {
            if (b.m_Running == on) return;
            // Turning a behaviour off sends no OnDisable here, whereas Unity sends OnDisable when
            // a script is disabled or its object is deactivated or destroyed.
            b.m_Running = on;
            if (on && b is MonoBehaviour mb) Call(mb, "OnEnable", null, false);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.m_Children.ToArray()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components) if (c is Behaviour b) SetRunning(b, false);
            foreach (Transform child in go.transform.m_Children.ToArray()) Deactivate(child.gameObject);
        }

        static void DestroyDue()
        {
            foreach (var d in s_Destroys.ToArray())
                if (d.at <= s_Time + 1e-9) { s_Destroys.Remove(d); DestroyNow(d.obj); }
        }

        internal static void QueueDestroy(Object obj, float t) { s_Destroys.Add((obj, s_Time + t)); }

        /// <summary>
        /// No OnDestroy message reaches a destroyed script or the scripts of a destroyed object,
        /// unlike Unity, which sends OnDestroy to each of them.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                Deactivate(go);
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
                Transform parent = go.transform.m_Parent;
                if (parent != null) parent.m_Children.Remove(go.transform);
                s_Objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is Behaviour b) SetRunning(b, false);
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine(owner, routine);
            Step(co);
            if (!co.m_Done) s_Coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.m_SteppedFrame = s_FrameCount;
            while (co.m_Stack.Count > 0)
            {
                IEnumerator e = co.m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { LogException(ex); co.m_Done = true; return; }
                if (!more) { co.m_Stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = y;
                if (y is WaitForSeconds w) co.m_WakeTime = s_Time + w.m_Seconds;
                return;
            }
            co.m_Done = true;
        }

        // SendMessage: every script on an active object with a method of that name (0 or 1 parameter).
        internal static bool Deliver(GameObject go, string method, object value)
        {
            if (!go || !go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && !b.m_Destroyed) received |= Call(b, method, value, value != null);
            return received;
        }

        // Calls a script method by name; a method returning IEnumerator starts as a coroutine. Exceptions are logged, as Unity does.
        internal static bool Call(MonoBehaviour b, string name, object value, bool withArg)
        {
            MethodInfo m = FindMethod(b.GetType(), name, withArg ? value.GetType() : null);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (value != null && !pt.IsInstanceOfType(value))
                {
                    value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, pt);
                    if (!pt.IsInstanceOfType(value)) { Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name); return true; }
                }
                args = new[] { value };
            }
            try
            {
                object r = m.Invoke(b, args);
                if (r is IEnumerator e) StartCoroutine(b, e);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); }
            return true;
        }

        // Of overloads, the one taking the argument's type wins (a receiver's Damage(float[]) beside its Damage(BulletMes)).
        static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo same = null, other = null;
            int want = argType != null ? 1 : 0;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == want && (argType == null || ps[0].ParameterType.IsAssignableFrom(argType))) { found = m; break; }
                    if (ps.Length == want && same == null) same = m;
                    if (ps.Length <= 1 && other == null) other = m;
                }
            found = found ?? same ?? other;
            s_Methods[key] = found;
            return found;
        }

        public static void LogException(Exception ex)
        {
            string where = ex.StackTrace == null ? "" : ex.StackTrace.Split('\n')[0].Trim();
            Debug.LogError(ex.GetType().Name + ": " + ex.Message + " " + where);
        }
    }
}
