/*
 * Defines the common shape of an asset load request: the name, type, async and keep-in-memory
 * fields a subclass fills in, and the load steps it must implement. Callers register listeners,
 * call DoLoad, wait for IsDone, then call OnLoadResfinish to deliver the result.
 */
using UnityEngine;
using System;

namespace SeldeNex
{
    public abstract class WWWOrResRequestBase
    {
        /// <summary>
        /// 资源名
        /// </summary>
        public string AssetName;

        /// <summary>
        /// 资源全路径名
        /// </summary>
        protected string _assetFulName;

        /// <summary>
        /// 资源类型
        /// </summary>
        public Type AssetType;

        /// <summary>
        /// 是否长期持有。
        /// 0：当Asset被其他对象引用时保留，否则释放资源
        /// 1：长期持有，不会释放
        /// </summary>
        public bool IsKeepInMemory;

        /// <summary>
        /// 是否异步
        /// </summary>
        protected bool _isAsync;

        /// <summary>
        /// 资源是否已经加载完（注意：不是是否加载好，是是否加载完[加载失败和成功都算完]）
        /// </summary>
        protected bool _isDone;

        /// <summary>
        /// 资源
        /// </summary>
        protected UnityEngine.Object _assetLoaded;





        /// <summary>
        /// Subclasses decide what counts as done; _isDone means the load has finished, whether it
        /// succeeded or failed.
        /// </summary>
        public abstract bool IsDone { get; }
        public abstract UnityEngine.Object AssetLoaded { get; }


        public abstract void DoLoad();
        public abstract void OnLoadResfinish();
        public abstract void AddLoadListener(Action<UnityEngine.Object> loadListener, string assetName = null);





    }
}
