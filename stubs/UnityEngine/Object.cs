// Stand-in for UnityEngine.Object: destroyed objects compare equal to null; Destroy, DontDestroyOnLoad,
// Instantiate (deep copy of a GameObject tree with references remapped) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private int _id;
        private string _name;
        internal bool _destroyed;

        public Object()
        {
            _id = ++_nextId;
        }

        public virtual string name
        {
            // This returns the stored name even after the object is destroyed, while Unity throws
            // a MissingReferenceException when a destroyed object's name is read.
            get { return _name; }
            set { _name = value; }
        }

        public int GetInstanceID()
        {
            return _id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return (other is null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return _id;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        // ---- destroy ----

        /// <summary>Destroys obj at the end of the frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        /// <summary>Keeps the root of obj's object across scene loads.</summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null && obj is Component)
            {
                go = ((Component)obj).gameObject;
            }
            if (go != null)
            {
                // A child, or a component on a child, marks its whole root here; Unity accepts
                // only root objects or components on them and logs a warning otherwise.
                go.transform.root.gameObject._keep = true;
            }
        }

        // ---- find ----

        /// <summary>The first component of type T on an active object, in hierarchy order.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.AllInHierarchy())
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // ---- instantiate ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, new KeyValuePair<Vector3, Quaternion>(position, rotation));
        }

        private static Object Clone(Object original, KeyValuePair<Vector3, Quaternion>? pose)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component)
            {
                srcGo = ((Component)original).gameObject;
            }
            if (srcGo == null)
            {
                // This shallow copy shares reference-type fields with the original, while Unity
                // copies the serialized data of such an object into the new instance.
                Object copy = (Object)original.MemberwiseClone();
                copy._id = ++_nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyStructure(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, map);
            }
            bool asset = EngineLoop.AssetMode;
            foreach (GameObject go in root.Subtree())
            {
                go._isAsset = asset;
                if (!asset)
                {
                    EngineLoop.Register(go);
                    foreach (Component c in go._components)
                    {
                        if (c is MonoBehaviour)
                        {
                            EngineLoop.Register((MonoBehaviour)c);
                        }
                    }
                }
            }
            if (pose.HasValue)
            {
                root.transform.position = pose.Value.Key;
                root.transform.rotation = pose.Value.Value;
            }
            EngineLoop.Sync(root);
            return (Object)map[original];
        }

        private static GameObject CopyStructure(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(src.name, src.transform.GetType(), true);
            copy._activeSelf = src._activeSelf;
            copy.tag = src.tag;
            copy.layer = src.layer;
            map[src] = copy;
            map[src.transform] = copy.transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, copy.transform));
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                Component cc = EngineLoop.Construct(c.GetType(), copy);
                copy._components.Add(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in src.transform._children)
            {
                GameObject cc = CopyStructure(child.gameObject, map, pairs);
                cc._transform._parent = copy._transform;
                copy._transform._children.Add(cc._transform);
            }
            return copy;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            Transform st = src as Transform;
            if (st != null)
            {
                Transform dt = (Transform)dst;
                dt._localPosition = st._localPosition;
                dt._localRotation = st._localRotation;
                dt._localScale = st._localScale;
            }
            if (src is Behaviour)
            {
                ((Behaviour)dst)._enabled = ((Behaviour)src)._enabled;
            }
            // Every field declared below the engine base types is copied here, private and
            // non-serialized ones included; Unity clones through serialization, so in a Unity copy
            // those fields keep the values they get at construction.
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                CopyDeclaredFields(t, src, dst, map);
            }
        }

        private static void CopyDeclaredFields(Type t, object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                f.SetValue(dst, CloneValue(f.GetValue(src), map));
            }
        }

        // Objects in the copied tree map to their copies; collections and serializable or engine-side
        // plain objects (UnityEvent) are copied so prefab and copies share no mutable state.
        private static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null)
            {
                return null;
            }
            object done;
            if (map.TryGetValue(v, out done))
            {
                return done;
            }
            Type t = v.GetType();
            if (v is Object || t.IsValueType || v is string || v is Type || v is MemberInfo)
            {
                return v;
            }
            // Delegates are carried over here, with their targets remapped into the copy; Unity
            // does not serialize delegates, so a Unity clone does not get them from the original.
            Delegate d = v as Delegate;
            if (d != null)
            {
                Delegate result = null;
                foreach (Delegate one in d.GetInvocationList())
                {
                    object target;
                    Delegate mapped = one.Target != null && map.TryGetValue(one.Target, out target)
                        ? Delegate.CreateDelegate(one.GetType(), target, one.Method, false) ?? one
                        : one;
                    result = Delegate.Combine(result, mapped);
                }
                return result;
            }
            Array array = v as Array;
            if (array != null)
            {
                Array na = (Array)array.Clone();
                map[v] = na;
                if (array.Rank == 1)
                {
                    for (int i = 0; i < na.Length; i++)
                    {
                        na.SetValue(CloneValue(array.GetValue(i), map), i);
                    }
                }
                return na;
            }
            if (v is IList && t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v)
                {
                    nl.Add(CloneValue(e, map));
                }
                return nl;
            }
            if (v is IDictionary && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in (IDictionary)v)
                {
                    nd[CloneValue(e.Key, map)] = CloneValue(e.Value, map);
                }
                return nd;
            }
            string ns = t.Namespace ?? "";
            if (t.IsDefined(typeof(SerializableAttribute), false) || ns.StartsWith("UnityEngine") || ns == "System.Collections.Generic")
            {
                object n = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    CopyDeclaredFields(bt, v, n, map);
                }
                return n;
            }
            return v;
        }
    }
}
