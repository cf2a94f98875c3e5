// Stand-in for FairyGUI's GObject and EventListener: the base UI node (name, position, size, scale,
// visibility, click listeners); nothing is rendered.
using DG.Tweening;
using UnityEngine;

namespace FairyGUI
{
    public delegate void EventCallback0();

    /// <summary>
    /// Only no-argument callbacks exist here, while FairyGUI's EventListener also takes callbacks
    /// that receive an EventContext.
    /// </summary>
    public class EventListener
    {
        private EventCallback0 _callback;

        // Adding a callback twice keeps one copy, as FairyGUI does.
        public void Add(EventCallback0 callback)
        {
            _callback -= callback;
            _callback += callback;
        }

        public void Set(EventCallback0 callback)
        {
            _callback = callback;
        }

        public void Clear()
        {
            _callback = null;
        }

        public void Call()
        {
            if (_callback != null)
            {
                _callback();
            }
        }
    }

    public class GObject
    {
        public string name = "";
        public bool visible = true;
        public bool touchable = true;
        public bool grayed;

        private float _x, _y, _width, _height;
        private float _scaleX = 1, _scaleY = 1;
        private float _pivotX, _pivotY;
        private EventListener _onClick;

        // FairyGUI's display gear: shown only on these pages of a parent controller.
        internal Controller displayController;
        internal string[] displayPages;

        public GComponent parent { get; internal set; }
        public bool isDisposed { get; private set; }

        public virtual string text
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// These are read-only here, unlike FairyGUI, where x, y, width and height can also be set
        /// directly; use SetXY and SetSize.
        /// </summary>
        public float x { get { return _x; } }
        public float y { get { return _y; } }
        public float width { get { return _width; } }
        public float height { get { return _height; } }
        public Vector2 scale { get { return new Vector2(_scaleX, _scaleY); } }
        public Vector2 pivot { get { return new Vector2(_pivotX, _pivotY); } }

        internal bool shownByGear
        {
            get { return displayController == null || System.Array.IndexOf(displayPages, displayController.selectedPage) >= 0; }
        }

        public Vector3 position
        {
            get { return new Vector3(_x, _y, 0); }
            set { SetXY(value.x, value.y); }
        }

        public EventListener onClick
        {
            get { return _onClick ?? (_onClick = new EventListener()); }
        }

        public GComponent asCom { get { return this as GComponent; } }
        public GButton asButton { get { return this as GButton; } }
        public GTextField asTextField { get { return this as GTextField; } }
        public GLoader asLoader { get { return this as GLoader; } }
        public GGraph asGraph { get { return this as GGraph; } }

        public void SetXY(float xv, float yv)
        {
            _x = xv;
            _y = yv;
        }

        public void SetSize(float wv, float hv)
        {
            _width = wv;
            _height = hv;
        }

        public void SetScale(float sx, float sy)
        {
            _scaleX = sx;
            _scaleY = sy;
        }

        public void SetPivot(float px, float py)
        {
            _pivotX = px;
            _pivotY = py;
        }

        public void MakeFullScreen()
        {
            SetSize(GRoot.inst.width, GRoot.inst.height);
        }

        // A DOTween tween (the scripts append it to a Sequence); the start scale is taken when it starts.
        public Tweener TweenScale(Vector2 endValue, float duration)
        {
            // FairyGUI's own TweenScale returns a GTweener from its GTween system, not a DOTween
            // tweener.
            bool started = false;
            float fromX = 0, fromY = 0;
            return DOTween.To(() => 0f, t =>
            {
                if (!started)
                {
                    started = true;
                    fromX = _scaleX;
                    fromY = _scaleY;
                }
                SetScale(fromX + (endValue.x - fromX) * t, fromY + (endValue.y - fromY) * t);
            }, 1f, duration);
        }

        // Host/test click: raises onClick unless this or an ancestor is hidden (or off its gear page) or not touchable.
        public bool FireClick()
        {
            for (GObject o = this; o != null; o = o.parent)
            {
                if (!o.visible || !o.shownByGear || !o.touchable || o.isDisposed)
                {
                    return false;
                }
            }
            onClick.Call();
            return true;
        }

        public virtual void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;
            if (parent != null)
            {
                parent.RemoveChild(this);
            }
        }
    }
}
