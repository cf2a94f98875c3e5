/*
 * Routes each message to the Unity console method matching its severity, but only when
 * writeEditorLog is set. A lock shared by all instances keeps writes from different threads from
 * interleaving, and any exception during a write is logged as an error instead of being thrown.
 */
using UnityEngine;
using System;

public class LogWriter
{
    /// <summary>
    /// Every write goes through this delegate, so another writer can be swapped in without changing
    /// WriteLog's callers.
    /// </summary>
    Action<string, E_LogLevel, bool> _logWriter;

    public LogWriter()
    {
        try
        {
            _logWriter = (Write);
        }
        catch(Exception ex)
        {
            #pragma warning disable 0168
            UnityEngine.Debug.LogError(ex.Message);
            #pragma warning restore 0168
        }
    }

    public void Release()
    {

    }

    public void WriteLog(string msg, E_LogLevel level, bool writeEditorLog)
    {
        // If the constructor failed to assign the delegate, this call would throw a
        // NullReferenceException.
        _logWriter(msg, level, writeEditorLog);
    }

    /// <summary>
    /// The lock is static, so writes are serialized across every LogWriter instance and not only
    /// per object.
    /// </summary>
    static readonly object _locker = new object();
    private void Write(string msg,E_LogLevel level,bool writeEditorLog)
    {
        lock (_locker)
        {
            try
            {
                // With writeEditorLog false the message is dropped, whatever its level.
                if (writeEditorLog)
                {
                    switch (level)
                    {
                        // DEBUG and INFO share the plain log; ERROR, EXCEPTION and CRITICAL all
                        // map to LogError.
                        case E_LogLevel.DEBUG:
                        case E_LogLevel.INFO:
                            UnityEngine.Debug.Log(msg);
                            break;
                        case E_LogLevel.WARNING:
                            UnityEngine.Debug.LogWarning(msg);
                            break;
                        case E_LogLevel.ERROR:
                        case E_LogLevel.EXCEPTION:
                        case E_LogLevel.CRITICAL:
                            UnityEngine.Debug.LogError(msg);
                            break;
                        // A level outside the cases above is silently ignored.
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                #pragma warning disable 0168
                UnityEngine.Debug.LogError(ex.Message);
                #pragma warning restore 0168
            }
        }
     
    }
}
