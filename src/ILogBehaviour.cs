/// <summary>
/// Logging sink with one method per severity, matching the LogType values.
/// </summary>
public interface ILogBehaviour
{
    void Error(string errorMessage);

    void Warning(string warningMessage);

    void Info(string logMessage);

    void Debug(string debugMessage);
}
