/*
 * Provides one scene-persistent root EventMgr node reached through the static Instance, plus a
 * priority constant for the sound manager.
 */
using UnityEngine;

public class E_EventPriority
{
    public const int SoundMgr = 10000;
}

public class EventMgr : SeldeNex.EventNode
{
    public static EventMgr Instance { get; private set; }

    float EscTime;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
    }
}
