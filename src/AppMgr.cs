using UnityEngine;
using SeldeNex;

public class AppMgr : EventNode
{
    public static AppMgr Instance { get; private set; }

    private string _innerResPath = string.Empty;

    private string _externalResPath = string.Empty;

    public string InnerResPathUrl { get { return "jar://" + _innerResPath; } }

    public string ExternalResPathUrl { get { return "jar://" + _externalResPath; } }

    void Awake()
    {
        Instance = this;
        _innerResPath = Application.streamingAssetsPath;
        _externalResPath = Application.persistentDataPath;
    }
}
