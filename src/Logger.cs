/*
 * Static logging front that passes every message to one shared UnityLogger, either by method or by
 * a LogType chosen at run time.
 */
using UnityEngine;

public static class Logger
{
    private static readonly ILogBehaviour LoggerBehaviour = new UnityLogger();

    public static void Log(string logMessage)
    {
        LoggerBehaviour.Info(logMessage);
    }

    public static void Warning(string warningMessage)
    {
        LoggerBehaviour.Warning(warningMessage);
    }

    /// <summary>
    /// UnityLogger.Debug has an empty body, so these messages are not written anywhere.
    /// </summary>
    public static void Debug(string debugMessage)
    {
        LoggerBehaviour.Debug(debugMessage);
    }

    public static void Error(string errorMessage)
    {
        LoggerBehaviour.Error(errorMessage);
    }

    public static void Log(LogType logType, string logMessage)
    {
        // A LogType with no matching case logs nothing.
        switch (logType)
        {
            case LogType.Error:
                LoggerBehaviour.Error(logMessage);
                break;

            case LogType.Warning:
                LoggerBehaviour.Warning(logMessage);
                break;

            case LogType.Info:
                LoggerBehaviour.Info(logMessage);
                break;

            case LogType.Debug:
                LoggerBehaviour.Debug(logMessage);
                break;
        }
    }
}
