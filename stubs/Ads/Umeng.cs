// Stand-in for the Umeng analytics plug-in (Analytics, GA): no network; every call is written
// to Analytics.CallLog (stand-in only).
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        // Stand-in only: the calls made, e.g. "StartLevel your level name".
        public static readonly List<string> CallLog = new List<string>();

        static Analytics()
        {
            EngineLoop.OnReset += () => CallLog.Clear();
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Log("StartWithAppKeyAndChannelId " + appKey + " " + channelId);
        }

        public static void SetLogEnabled(bool value)
        {
            Log("SetLogEnabled " + value);
        }

        protected static void Log(string call)
        {
            CallLog.Add(call);
            Debug.Log("Umeng: " + call);
        }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level)
        {
            Log("StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Log("FinishLevel " + level);
        }
    }
}
