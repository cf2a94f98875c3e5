/*
 * Records Unity's streaming-assets and persistent-data folders on Awake and exposes them as URLs
 * through a static instance.
 */
using UnityEngine;
using SeldeNex;

public class AppMgr : EventNode
{
    /// <summary>
    /// Null until Awake runs; each later Awake replaces it.
    /// </summary>
    public static AppMgr Instance { get; private set; }

    private string _innerResPath = string.Empty;

    private string _externalResPath = string.Empty;

    // Android's streamingAssetsPath is already a jar:file:// URL; other paths are plain folders.
    public string InnerResPathUrl { get { return _innerResPath.Contains("://") ? _innerResPath : "file://" + _innerResPath; } }

    public string ExternalResPathUrl { get { return "file://" + _externalResPath; } }

    void Awake()
    {
        Instance = this;
        _innerResPath = Application.streamingAssetsPath;
        _externalResPath = Application.persistentDataPath;
    }
}
