/*
 * Game-wide logging front: each call passes its message and level to one shared LogWriter, which
 * writes it to the Unity console when writeEditorLog is set.
 */

public enum E_LogLevel
{
    DEBUG,
    INFO,
    WARNING,
    ERROR,
    EXCEPTION,
    CRITICAL,
}

public static class DebugUtil
{
    private static readonly LogWriter _writer = new LogWriter();

    public static void Debug(string msg)
    {
        _writer.WriteLog(msg, E_LogLevel.DEBUG, true);
    }

    public static void Info(string msg)
    {
        _writer.WriteLog(msg, E_LogLevel.INFO, true);
    }

    /// <summary>
    /// writeEditorLog false drops the message, as LogWriter does.
    /// </summary>
    public static void Error(string msg, bool writeEditorLog = true)
    {
        _writer.WriteLog(msg, E_LogLevel.ERROR, writeEditorLog);
    }
}
