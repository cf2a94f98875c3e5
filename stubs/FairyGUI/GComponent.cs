// Stand-in for FairyGUI's GComponent and its child kinds (GButton, GTextField, GLoader, GGraph,
// GoWrapper): a tree of named objects with controllers and transitions, built by UIPackage.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GComponent : GObject
    {
        private readonly List<GObject> _children = new List<GObject>();
        internal readonly List<Controller> controllers = new List<Controller>();
        internal readonly List<Transition> transitions = new List<Transition>();

        public int numChildren
        {
            get { return _children.Count; }
        }

        public GObject GetChildAt(int index)
        {
            return _children[index];
        }

        public GObject GetChild(string childName)
        {
            foreach (GObject child in _children)
            {
                if (child.name == childName)
                {
                    return child;
                }
            }
            return null;
        }

        // Adding an existing child moves it to the top.
        public GObject AddChild(GObject child)
        {
            if (child.parent != null)
            {
                child.parent._children.Remove(child);
            }
            _children.Add(child);
            child.parent = this;
            return child;
        }

        public GObject RemoveChild(GObject child)
        {
            if (_children.Remove(child))
            {
                child.parent = null;
            }
            return child;
        }

        public Controller GetController(string controllerName)
        {
            return controllers.Find(c => c.name == controllerName);
        }

        public Transition GetTransition(string transitionName)
        {
            return transitions.Find(t => t.name == transitionName);
        }

        // FairyGUI stops a component's transitions (without callbacks) when it leaves the stage.
        internal void StopTransitionsDeep()
        {
            foreach (Transition t in transitions)
            {
                t.Stop(true, false);
            }
            foreach (GObject child in _children)
            {
                if (child is GComponent com)
                {
                    com.StopTransitionsDeep();
                }
            }
        }

        public override void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            StopTransitionsDeep();
            foreach (GObject child in _children.ToArray())
            {
                child.Dispose();
            }
            base.Dispose();
        }
    }

    public class GButton : GComponent
    {
        public string title = "";
        public bool selected;

        public override string text
        {
            get { return title; }
            set { title = value; }
        }
    }

    public class GTextField : GObject
    {
        private string _text = "";

        public override string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }
    }

    public class GLoader : GObject
    {
        /// <summary>
        /// Setting url only stores it here, whereas FairyGUI's GLoader loads and shows the item it
        /// names.
        /// </summary>
        public string url;
    }

    public class GGraph : GObject
    {
        private GoWrapper _native;

        public void SetNativeObject(GoWrapper obj)
        {
            if (_native != null && _native != obj)
            {
                _native.Dispose();
            }
            _native = obj;
        }

        public override void Dispose()
        {
            if (_native != null)
            {
                _native.Dispose();
                _native = null;
            }
            base.Dispose();
        }
    }

    // Holds a GameObject shown inside the UI. The UI outlives scene loads, so the object is kept
    // across loads (as under FairyGUI's stage) and destroyed with the wrapper.
    public class GoWrapper
    {
        public GameObject wrapTarget { get; private set; }

        public GoWrapper(GameObject go)
        {
            wrapTarget = go;
            if (go != null)
            {
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
        }

        public void Dispose()
        {
            if (wrapTarget != null)
            {
                UnityEngine.Object.Destroy(wrapTarget);
            }
            wrapTarget = null;
        }
    }
}
