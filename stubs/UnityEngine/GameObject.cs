// Stand-in for UnityEngine's GameObject: components, active state with OnEnable/OnDisable over the
// subtree, Find (active only, by name or path), tags and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _keep;

        public GameObject(string name) : this(name, typeof(Transform), false)
        {
        }

        // hidden: made for Instantiate, which registers the copy once it is complete.
        internal GameObject(string name, Type transformType, bool hidden)
        {
            this.name = name;
            _isAsset = hidden || EngineLoop.AssetMode;
            _transform = (Transform)EngineLoop.Construct(transformType, this);
            _components.Add(_transform);
            if (!_isAsset)
            {
                EngineLoop.Register(this);
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
        /// in its tag list is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is stored here, while Unity reports an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || _isAsset || !_activeSelf)
                {
                    return false;
                }
                Transform p = _transform._parent;
                return p is null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf != value)
            {
                _activeSelf = value;
                EngineLoop.Sync(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        /// <summary>This object and its descendants, depth-first.</summary>
        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in _transform._children.ToArray())
            {
                foreach (GameObject go in child.gameObject.Subtree())
                {
                    yield return go;
                }
            }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Constructs the component; Awake, then OnEnable, run at once if the object is active.</summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return ReplaceTransform(type);
            }
            Component c = EngineLoop.Construct(type, this);
            _components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !_isAsset)
            {
                EngineLoop.Register(mb);
                EngineLoop.Sync(mb);
            }
            return c;
        }

        // AddComponent<RectTransform> swaps the plain Transform for one of the requested kind.
        private Component ReplaceTransform(Type type)
        {
            Transform old = _transform;
            if (type.IsInstanceOfType(old))
            {
                return old;
            }
            Transform t = (Transform)EngineLoop.Construct(type, this);
            t._localPosition = old._localPosition;
            t._localRotation = old._localRotation;
            t._localScale = old._localScale;
            t._parent = old._parent;
            if (t._parent is not null)
            {
                t._parent._children[t._parent._children.IndexOf(old)] = t;
            }
            t._children.AddRange(old._children);
            foreach (Transform child in t._children)
            {
                child._parent = t;
            }
            _components[_components.IndexOf(old)] = t;
            old._destroyed = true;
            _transform = t;
            return t;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(this, typeof(T), false, true, list);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, typeof(T), true, includeInactive, list);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, typeof(T), true, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, Type type, bool deep, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go._components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    list.Add((T)(object)c);
                }
            }
            if (deep)
            {
                foreach (Transform child in go._transform._children)
                {
                    Collect(child.gameObject, type, true, includeInactive, list);
                }
            }
        }

        // ---- messages ----

        /// <summary>Calls the method called methodName (public or not) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in _components.ToArray())
            {
                if (!c._destroyed && c is MonoBehaviour)
                {
                    EngineLoop.Send(c, methodName, value);
                }
            }
        }

        // ---- find ----

        /// <summary>The first active object with this name, or at the end of this path ("A/B/C").</summary>
        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            foreach (GameObject go in EngineLoop.AllInHierarchy())
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (rootOnly && go._transform._parent is not null))
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform t = go._transform.Find(rest);
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in EngineLoop.AllInHierarchy())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
