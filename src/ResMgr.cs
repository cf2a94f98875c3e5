/*
 * Loads assets by name from asset bundles through WWWRequestInfo and caches them. Load answers
 * from the cache at once; otherwise it joins the listener to the request already loading that
 * asset, or starts one and waits for it in a coroutine, after which the request hands each asset
 * to its listeners and registers it here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundlePackage;
using SeldeNex;
using UnityEngine;

public class ResMgr : MonoBehaviour
{
    public static ResMgr Instance { get; private set; }

    private readonly Dictionary<string, AbInfo> _dicAbInfo = new Dictionary<string, AbInfo>();
    private readonly Dictionary<string, AssetPack> _dicLoaded = new Dictionary<string, AssetPack>();
    /// <summary>
    /// Requests still loading, by asset name.
    /// </summary>
    private readonly Dictionary<string, WWWRequestInfo> _dicLoading = new Dictionary<string, WWWRequestInfo>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The type is not checked: a bundle gives back the asset it holds under that name.
    /// </summary>
    public void Load(string assetName, Action<UnityEngine.Object> onLoaded, Type assetType, bool isKeepInMemory, bool isAsync)
    {
        AssetPack pack;
        if (_dicLoaded.TryGetValue(assetName, out pack))
        {
            if (onLoaded != null)
            {
                onLoaded(pack.Asset);
            }
            return;
        }

        WWWRequestInfo request;
        if (_dicLoading.TryGetValue(assetName, out request))
        {
            request.AddLoadListener(onLoaded, assetName);
            return;
        }
        request = new WWWRequestInfo(GetAbInfo(assetName).AbName, isKeepInMemory, isAsync);
        request.AssetType = assetType;
        // The listener goes in before the load starts: a local bundle may finish at once.
        request.AddLoadListener(onLoaded, assetName);
        _dicLoading.Add(assetName, request);
        request.DoLoad();
        StartCoroutine(WaitLoad(assetName, request));
    }

    private IEnumerator WaitLoad(string assetName, WWWRequestInfo request)
    {
        while (!request.IsDone)
        {
            yield return null;
        }
        request.OnLoadResfinish();
        // A failed load is dropped too, so a later Load tries again.
        _dicLoading.Remove(assetName);
    }

    public AbInfo GetAbInfo(string assetName)
    {
        AbInfo info;
        if (!_dicAbInfo.TryGetValue(assetName, out info))
        {
            info = new AbInfo(assetName);
            _dicAbInfo.Add(assetName, info);
        }
        return info;
    }

    public void AddLoadedAsset(string assetName, AssetPack pack)
    {
        _dicLoaded[assetName] = pack;
    }

    /// <summary>
    /// The asset is loaded and its listeners called: later Loads of the name use the cache.
    /// </summary>
    public void AddAssetToName(string assetName)
    {
        _dicLoading.Remove(assetName);
    }

    public void DeleteAsset(string assetName)
    {
        _dicLoaded.Remove(assetName);
    }
}
