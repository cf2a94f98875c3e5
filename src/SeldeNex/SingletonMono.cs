/*
 * Gives a MonoBehaviour subclass a static Instance that is claimed in the constructor, before
 * Awake, and cleared when that component is destroyed, after OnClear runs. Subclasses hook OnAwake, OnStart and
 * OnUpdate because the Unity message methods here are private.
 */
using UnityEngine;




namespace SeldeNex
{
    public abstract class SingletonMono<T> : MonoBehaviour where T : SingletonMono<T>
    {
        private static T _instance;
        public static T Instance { get { return _instance; } }
        protected abstract void OnClear();

        protected SingletonMono()
        {
            if (SingletonMono<T>._instance == null)
            {
                SingletonMono<T>._instance = this as T;
            }
            else
            {
                // A second component of the same type only logs an error; Instance keeps the
                // first, but Init still runs on the duplicate.
                Debug.LogError("singleton mono has exist:" + typeof(T));
            }
            Init();
        }
        /// <summary>
        /// 初始化！
        /// </summary>
        public virtual void Init()
        {

        }

        #region 生命周期
        private void Awake()
        {
            OnAwake();
        }

        private void Start()
        {
            OnStart();
        }

        private void Update()
        {
            OnUpdate();
        }

        private void OnDestroy()
        {
            OnClear();
            if (SingletonMono<T>._instance == this)
            {
                SingletonMono<T>._instance = null;
            }
        }
        #endregion

        #region 子类做的事情

        protected virtual void OnAwake() { }

        protected virtual void OnStart() { }

        protected virtual void OnUpdate() { }
        #endregion
    }
}
