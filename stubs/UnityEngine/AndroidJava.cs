// Stand-in for UnityEngine's Android bridge (AndroidJavaObject/Class/Proxy): no JVM; every call is logged and accepted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A Java object without Java. Calls return default values; GetStatic of an AndroidJavaObject
    /// returns a stand-in named "Class.field" that logs in the same way.
    /// </summary>
    public class AndroidJavaObject
    {
        /// <summary>Stand-in only: every call made, as "Class.Method(arg, ...)"; cleared by EngineLoop.Reset.</summary>
        public static readonly List<string> CallLog = new List<string>();

        private readonly string _className;

        static AndroidJavaObject()
        {
            EngineLoop.OnReset += () =>
            {
                lock (CallLog)
                {
                    CallLog.Clear();
                }
            };
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
            Record("<init>", args);
        }

        // For AndroidJavaClass and GetStatic results: nothing is constructed.
        internal AndroidJavaObject(string className, bool unused)
        {
            _className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Result<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Record(fieldName, null);
            return Result<T>(fieldName);
        }

        // default(T), or a stand-in object for AndroidJavaObject results.
        private T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(_className + "." + member, true);
            }
            return default(T);
        }

        private void Record(string member, object[] args)
        {
            string line = _className + "." + member;
            if (args != null)
            {
                line += "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")";
            }
            lock (CallLog)
            {
                CallLog.Add(line);
            }
            Debug.Log("[Android] " + line);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }

    /// <summary>A C# implementation of a Java interface.</summary>
    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = new AndroidJavaClass(javaInterface);
        }

        public virtual string toString()
        {
            return "<c# proxy java object>";
        }
    }
}
