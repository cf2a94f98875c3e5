/*
 * Provides a lazily created, per-type global instance for plain classes: the first read of
 * Instance builds T with its parameterless constructor, which runs Init. OnApplicationQuit calls
 * ResetVal and drops the instance, so the next read creates a fresh one.
 */
using UnityEngine;
using System;




namespace SeldeNex
{
    /// <summary>
    /// 泛型单例
    /// 建议继承Object
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Singleton<T> where T : class, new()
    {
        protected static T _instance = null;
        protected Singleton() 
        {
            // Once Instance has been created, constructing another T throws.
            if (_instance != null)
            {
                throw new Exception(string.Format("单例已被实例化过:{0}", typeof(T)));
            }
            Init();
        }

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// App结束后
        /// </summary>
        public void OnApplicationQuit()
        {
            this.ResetVal();
            _instance = null;
        }

        /// <summary>
        /// 重置函数
        /// </summary>
        public virtual void ResetVal()
        {
        }

    }
}
