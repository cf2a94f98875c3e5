// Stand-in for Unity's player loop: the object registry, Unity messages by reflection, the frame
// step the host and tests drive, end-of-frame destroys and scene loads. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static int _assetDepth;

        /// <summary>Frames stepped since the last Reset.</summary>
        public static int Frame { get; private set; }

        /// <summary>Messages of exceptions thrown by scripts and of Debug.LogError since the last Reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Raised each frame after Update with the scaled delta time.</summary>
        public static event Action<float> OnUpdate;

        /// <summary>Raised by Reset after everything is cleared.</summary>
        public static event Action OnReset;

        /// <summary>Raised by Application.Quit after OnApplicationQuit ran and PlayerPrefs were saved.</summary>
        public static event Action QuitRequested;

        internal static bool AssetMode { get { return _assetDepth > 0; } }

        internal static bool InEndOfFrame { get; private set; }

        /// <summary>Runs build with GameObjects made as prefab assets: no messages, not in the scene.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            _assetDepth++;
            try
            {
                return build();
            }
            finally
            {
                _assetDepth--;
            }
        }

        /// <summary>One frame of dt seconds (scaled by Time.timeScale for game time).</summary>
        public static void Step(float dt)
        {
            Frame++;
            Time.Advance(dt);
            Input.BeginFrame();

            MonoBehaviour[] list = _behaviours.ToArray();
            foreach (MonoBehaviour mb in list)
            {
                if (!mb._started && mb._awoken && mb.isActiveAndEnabled)
                {
                    mb._started = true;
                    object result = Send(mb, "Start", null);
                    if (result is IEnumerator && !mb._destroyed)
                    {
                        mb.StartCoroutine((IEnumerator)result);
                    }
                }
            }

            list = _behaviours.ToArray();
            if (Time.deltaTime > 0f)
            {
                // FixedUpdate and PhysicsStep run exactly once per frame with the frame's scaled
                // delta, and not at all when that delta is zero. Unity runs them zero or more
                // times per frame at the fixed timestep Time.fixedDeltaTime.
                Broadcast(list, "FixedUpdate");
                foreach (GameObject go in _objects.ToArray())
                {
                    foreach (Component c in go._components.ToArray())
                    {
                        if (!c._destroyed && go.activeInHierarchy)
                        {
                            c.PhysicsStep(Time.deltaTime);
                        }
                    }
                }
            }
            Broadcast(list, "Update");
            if (OnUpdate != null)
            {
                Guard(() => OnUpdate(Time.deltaTime));
            }
            Coroutine.RunInvokes();
            Coroutine.RunAll(false);
            Broadcast(_behaviours.ToArray(), "LateUpdate");
            // OnGUI is sent once a frame here. Unity calls it at least twice a frame, once for
            // layout and once for repaint, and again for each input event.
            Broadcast(_behaviours.ToArray(), "OnGUI");
            GUI.EndFrame();

            InEndOfFrame = true;
            Coroutine.RunAll(true);
            InEndOfFrame = false;
            // Delayed and timed destroys happen only after the end-of-frame coroutines, so code
            // resumed from WaitForEndOfFrame still finds those objects alive. Unity carries out
            // Destroy after the Update loop and before rendering, which is ahead of
            // WaitForEndOfFrame.
            RunDestroys();
            SceneManager.RunPendingLoad();
            Input.EndFrame();
            _behaviours.RemoveAll(b => b._destroyed);
        }

        /// <summary>Destroys every object and clears all engine state, as if the app had just started.</summary>
        public static void Reset()
        {
            // An OnDisable or OnDestroy may make objects (a singleton's Instance): a second pass ends those.
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (GameObject go in _objects.ToArray())
                {
                    if (go._transform._parent is null)
                    {
                        DestroyNow(go);
                    }
                }
            }
            _objects.Clear();
            _behaviours.Clear();
            _destroys.Clear();
            Coroutine.Clear();
            Frame = 0;
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Screen.SetResolution(720, 1280, true);
            Application.ResetSettings();
            SceneManager.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Errors.Clear();
            if (OnReset != null)
            {
                OnReset();
            }
        }

        /// <summary>Sends a message (e.g. OnApplicationPause with true) to every live MonoBehaviour.</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (!mb._destroyed && mb._awoken)
                {
                    Send(mb, message, arg);
                }
            }
        }

        internal static void RaiseQuit()
        {
            if (QuitRequested != null)
            {
                QuitRequested();
            }
        }

        private static void Broadcast(MonoBehaviour[] list, string message)
        {
            foreach (MonoBehaviour mb in list)
            {
                if (!mb._destroyed && mb._started && mb.isActiveAndEnabled)
                {
                    Send(mb, message, null);
                }
            }
        }

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static void Register(MonoBehaviour mb)
        {
            _behaviours.Add(mb);
        }

        /// <summary>Live scene objects in creation order.</summary>
        internal static List<GameObject> Objects { get { return _objects; } }

        /// <summary>The live roots kept by DontDestroyOnLoad, which Unity lists under a scene of their own.</summary>
        public static GameObject[] KeptRoots()
        {
            List<GameObject> kept = new List<GameObject>();
            foreach (GameObject root in Roots())
            {
                if (root._keep)
                {
                    kept.Add(root);
                }
            }
            return kept.ToArray();
        }

        internal static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go._destroyed && go._transform._parent is null)
                {
                    yield return go;
                }
            }
        }

        /// <summary>Live objects depth-first in hierarchy order.</summary>
        internal static IEnumerable<GameObject> AllInHierarchy()
        {
            foreach (GameObject root in Roots())
            {
                foreach (GameObject go in root.Subtree())
                {
                    yield return go;
                }
            }
        }

        // ---- activation ----

        /// <summary>Brings Awake/OnEnable/OnDisable of the subtree in line with its active state.</summary>
        internal static void Sync(GameObject go)
        {
            if (go._destroyed || go._isAsset)
            {
                return;
            }
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Sync(mb);
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        internal static void Sync(MonoBehaviour mb)
        {
            if (mb._destroyed || mb._gameObject._isAsset)
            {
                return;
            }
            if (mb._gameObject.activeInHierarchy)
            {
                if (!mb._awoken)
                {
                    mb._awoken = true;
                    Send(mb, "Awake", null);
                    if (mb._destroyed || !mb._gameObject.activeInHierarchy)
                    {
                        return;
                    }
                }
                if (mb.enabled && !mb._enabledSent)
                {
                    mb._enabledSent = true;
                    Send(mb, "OnEnable", null);
                }
                else if (!mb.enabled && mb._enabledSent)
                {
                    mb._enabledSent = false;
                    Send(mb, "OnDisable", null);
                }
            }
            else
            {
                if (mb._enabledSent)
                {
                    mb._enabledSent = false;
                    Send(mb, "OnDisable", null);
                }
                Coroutine.StopAll(mb, null);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            _destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        private static void RunDestroys()
        {
            List<Object> due = new List<Object>();
            for (int i = 0; i < _destroys.Count; i++)
            {
                if (_destroys[i].Value <= Time.time)
                {
                    due.Add(_destroys[i].Key);
                    _destroys.RemoveAt(i--);
                }
            }
            DestroyAll(due);
        }

        internal static void DestroyNow(Object obj)
        {
            DestroyAll(new[] { obj });
        }

        /// <summary>Destroys objects at once: OnDisable runs on every component first, then OnDestroy,
        /// as when Unity tears down a hierarchy or a scene.</summary>
        internal static void DestroyAll(IEnumerable<Object> objects)
        {
            HashSet<GameObject> gos = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
            List<Component> comps = new List<Component>();
            foreach (Object obj in objects)
            {
                if (obj is null || obj._destroyed)
                {
                    continue;
                }
                if (obj is GameObject)
                {
                    foreach (GameObject g in ((GameObject)obj).Subtree())
                    {
                        if (gos.Add(g))
                        {
                            comps.AddRange(g._components);
                        }
                    }
                }
                else if (obj is Component)
                {
                    if (!(obj is Transform))
                    {
                        comps.Add((Component)obj);
                    }
                }
                else
                {
                    obj._destroyed = true;
                }
            }
            foreach (Component c in comps)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb is not null && mb._enabledSent && !mb._destroyed)
                {
                    mb._enabledSent = false;
                    Send(mb, "OnDisable", null);
                }
            }
            foreach (Component c in comps)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (c._destroyed)
                {
                    continue;
                }
                if (mb is not null)
                {
                    if (mb._awoken)
                    {
                        Send(mb, "OnDestroy", null);
                    }
                    Coroutine.StopAll(mb, null);
                    Coroutine.CancelInvokes(mb, null);
                }
                c._destroyed = true;
                if (!gos.Contains(c._gameObject))
                {
                    RemoveRef(c._gameObject._components, c);
                }
            }
            foreach (GameObject g in gos)
            {
                g._destroyed = true;
                RemoveRef(_objects, g);
                Transform parent = g._transform._parent;
                if (parent is not null && !gos.Contains(parent.gameObject))
                {
                    RemoveRef(parent._children, g._transform);
                    g._transform._parent = null;
                }
            }
        }

        /// <summary>Removes item by reference (Equals treats all destroyed objects as equal).</summary>
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0)
            {
                list.RemoveAt(i);
            }
        }

        // ---- construction and messages ----

        /// <summary>Creates a component for go, running its constructor (non-public too) with gameObject already set.</summary>
        internal static Component Construct(Type type, GameObject go)
        {
            Component c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            c._gameObject = go;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor == null)
            {
                throw new MissingMethodException(type.Name + " has no parameterless constructor");
            }
            try
            {
                ctor.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            return c;
        }

        /// <summary>The most derived instance method called name (0 or 1 parameters), public or not.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> cache;
            if (!_methods.TryGetValue(type, out cache))
            {
                cache = new Dictionary<string, MethodInfo>();
                _methods[type] = cache;
            }
            MethodInfo found;
            if (cache.TryGetValue(name, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
            }
            cache[name] = found;
            return found;
        }

        /// <summary>Calls a message on target if it has one; exceptions are logged, as Unity does.</summary>
        internal static object Send(object target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                return null;
            }
            return Call(target, m, arg);
        }

        internal static object Call(object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new object[] { arg != null || !pt.IsValueType ? arg : Activator.CreateInstance(pt) };
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
            return null;
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        private static void LogException(Exception e)
        {
            Debug.LogException(e);
        }
    }
}
