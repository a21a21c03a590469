/*
 * ILogBehaviour that sends errors, warnings and info messages to the Unity console; Debug messages
 * are dropped because its Debug method is empty.
 */
using UnityEngine;

public class UnityLogger : ILogBehaviour
{
    public void Error(string errorMessage)
    {
        UnityEngine.Debug.LogError(errorMessage);
    }

    public void Warning(string warningMessage)
    {
        UnityEngine.Debug.LogWarning(warningMessage);
    }

    public void Info(string logMessage)
    {
        UnityEngine.Debug.Log(logMessage);
    }

    public void Debug(string debugMessage)
    {
    }
}
