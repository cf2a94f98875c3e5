/*
 * Loads one asset bundle through a WWW request and hands the assets inside it to listeners grouped
 * by asset name. The constructor picks the bundle path, preferring a copy under persistentDataPath
 * over the inner resource path. After DoLoad starts the request and IsDone turns true,
 * OnLoadResfinish opens the bundle and registers each loaded asset with ResMgr. It calls that
 * asset's listeners either at once or through one coroutine per asset name, then unloads the
 * bundle while keeping the loaded objects.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using AssetBundlePackage;
using System.IO;

namespace SeldeNex
{
    /// <summary>
    /// WWW资源请求
    /// </summary>
    public class WWWRequestInfo : WWWOrResRequestBase
    {
        /// <summary>
        /// ab包路径
        /// </summary>
        readonly string AbPath = string.Empty;

        /// <summary>
        /// www请求
        /// </summary>
        public WWW www;

        /// <summary>
        /// 缓存每次加载产生的（异步加载不同资源；同步加载资源不能乱序，也要是独立的）。
        /// </summary>
        public Dictionary<string, List<Action<UnityEngine.Object>>> DicFinishListener = new Dictionary<string, List<Action<UnityEngine.Object>>>();

        /// <summary>
        /// Asset names still loading from the bundle; the last one to finish unloads it.
        /// </summary>
        private int _asyncLoading;

        public WWWRequestInfo(string abName, bool isKeepInMemory, bool async = true)
        {
            // The existence check uses the local persistentDataPath path, while the request URL is
            // built from ExternalResPathUrl with the same "/YF/AbPrefab/<platform>/" suffix.
            string fileName = Application.persistentDataPath + "/YF/AbPrefab/" + Utility.GetPlatformName() + "/" + abName;
            if (File.Exists(fileName))
            {
                AbPath = AppMgr.Instance.ExternalResPathUrl;


                AssetName = abName;
                _assetFulName = AbPath + "/YF/AbPrefab/" + Utility.GetPlatformName() + "/" + abName;
                this.IsKeepInMemory = isKeepInMemory;
                this._isAsync = async;
            }
            else
            {
                // With no downloaded copy, the inner path is used, and its folder has no "/YF"
                // segment.
                AbPath = AppMgr.Instance.InnerResPathUrl;


                AssetName = abName;
                _assetFulName = AbPath + "/AbPrefab/" + Utility.GetPlatformName() + "/" + abName;
                this.IsKeepInMemory = isKeepInMemory;
                this._isAsync = async;
            }


        }

        public override bool IsDone
        {
            // False until DoLoad has created the request, and false again once OnLoadResfinish
            // disposes it and sets www to null.
            get { return www != null && www.isDone; }
        }

        public override UnityEngine.Object AssetLoaded
        {
            get { return null; }
        }

        public override void DoLoad()
        {
            www = new WWW(_assetFulName);
        }

        public override void OnLoadResfinish()
        {
            AssetBundle assetBundle = null;


            if (string.IsNullOrEmpty(www.error))
            {
                assetBundle = www.assetBundle;
            }
            else
            {
                DebugUtil.Error(www.url + ":" + www.error, true);
            }

            // The request is released before any listener runs, so IsDone reads false from here
            // on.
            www.Dispose();
            www = null;

            // A failed download or a missing bundle still completes every listener, each with
            // null.
            if (assetBundle == null)
            {
                var enumerator = DicFinishListener.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var list = enumerator.Current.Value;
                    for (int i = 0; i < list.Count; i++)
                    {
                        list[i].Invoke(null);
                    }
                }
            }
            else
            {
                if (_isAsync)
                {
                    _asyncLoading = DicFinishListener.Count;
                    var enumerator = DicFinishListener.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        // Each asset name gets its own coroutine, run on ResMgr's MonoBehaviour
                        // because this class cannot start coroutines itself.
                        ResMgr.Instance.StartCoroutine(LoadAbAsync(assetBundle, enumerator.Current.Key, enumerator.Current.Value, IsKeepInMemory));
                    }
                }
                else
                {
                    var enumerator = DicFinishListener.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        AbInfo info = ResMgr.Instance.GetAbInfo(enumerator.Current.Key);
                        // The asset is loaded by the full name from ResMgr's AbInfo, not by the
                        // listener key.
                        UnityEngine.Object asset = assetBundle.LoadAsset(info.FullName);
                        AssetPack pack = new AssetPack(asset, this.IsKeepInMemory);
                        ResMgr.Instance.AddLoadedAsset(enumerator.Current.Key, pack);

                        var list = enumerator.Current.Value;
                        for (int i = 0; i < list.Count; i++)
                        {

                            if (list[i] != null)
                            {
                                list[i].Invoke(asset);
                            }
                        }
                        ResMgr.Instance.AddAssetToName(enumerator.Current.Key);
                    }
                    // Unload(false) frees the bundle's file data but leaves already loaded assets
                    // alive for the listeners and ResMgr.
                    assetBundle.Unload(false);
                }
            }

        }

        private IEnumerator LoadAbAsync(AssetBundle ab, string assetName, List<Action<UnityEngine.Object>> loadListener, bool isKeepInMemory)
        {
            AbInfo abInfo = ResMgr.Instance.GetAbInfo(assetName);
            AssetBundleRequest abRequest = ab.LoadAssetAsync(abInfo.FullName);
            yield return abRequest;
            // Waits one more frame after the request reports completion before using its asset.
            yield return 0;

            if (abRequest != null && abRequest.isDone)
            {
                AssetPack pack = new AssetPack(abRequest.asset, this.IsKeepInMemory);
                ResMgr.Instance.AddLoadedAsset(assetName, pack);

                for (int i = 0; i < loadListener.Count; i++)
                {
                    loadListener[i].Invoke(pack.Asset);

                }
                ResMgr.Instance.AddAssetToName(assetName);

            }
            else
            {
                for (int i = 0; i < loadListener.Count; i++)
                {
                    loadListener[i].Invoke(null);
                }
            }

            abRequest = null;
            if (--_asyncLoading == 0)
            {
                ab.Unload(false);
            }
        }

        /// <summary>
        /// 添加加载完成的监听
        /// </summary>
        /// <param name="loadListener"></param>
        /// <param name="assetName">www加载后的assetBundle中的资源名字（不一定不是加载时的名字，assetbundle依赖项）</param>
        public override void AddLoadListener(Action<UnityEngine.Object> loadListener, string assetName = null)
        {
            // Listeners are kept per asset name inside the bundle, so one bundle can serve several
            // names. A null listener is dropped, and a listener already registered for the same
            // name is not added twice, so it is called at most once per load. With no name, the
            // listener waits for the bundle's own name.
            if (loadListener == null)
            {
                return;
            }
            if (assetName == null)
            {
                assetName = AssetName;
            }

            List<Action<UnityEngine.Object>> listeners;
            if (this.DicFinishListener.ContainsKey(assetName))
            {
                listeners = DicFinishListener[assetName];
            }
            else
            {
                listeners = new List<Action<UnityEngine.Object>>();
                this.DicFinishListener.Add(assetName, listeners);
            }


            if (listeners.Contains(loadListener))
            {
                return;
            }

            listeners.Add(loadListener);
        }







    }
}
