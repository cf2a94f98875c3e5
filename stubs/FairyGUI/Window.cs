// Stand-in for FairyGUI's Window: a component shown as a child of GRoot.inst; OnInit runs once on
// the first Show, OnShown on each Show, OnHide on each Hide.
namespace FairyGUI
{
    public class Window : GComponent
    {
        private GComponent _contentPane;
        private bool _inited;

        public GComponent contentPane
        {
            get { return _contentPane; }
            set
            {
                if (_contentPane == value)
                {
                    return;
                }
                if (_contentPane != null)
                {
                    RemoveChild(_contentPane);
                }
                _contentPane = value;
                if (value != null)
                {
                    AddChild(value);
                }
            }
        }

        public bool isShowing
        {
            get { return parent != null; }
        }

        public void Show()
        {
            GRoot.inst.ShowWindow(this);
        }

        public void Hide()
        {
            // Hides at once; FairyGUI's Window instead calls the overridable DoHideAnimation,
            // whose default body calls HideImmediately, so a subclass there can delay the hide.
            if (isShowing)
            {
                HideImmediately();
            }
        }

        public void HideImmediately()
        {
            GRoot.inst.HideWindowImmediately(this);
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnShown()
        {
        }

        protected virtual void OnHide()
        {
        }

        internal void AddedToRoot()
        {
            if (!_inited)
            {
                _inited = true;
                OnInit();
            }
            OnShown();
        }

        internal void RemovedFromRoot()
        {
            StopTransitionsDeep();
            OnHide();
        }

        public override void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            if (isShowing)
            {
                HideImmediately();
            }
            base.Dispose();
        }
    }
}
