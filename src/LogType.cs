/// <summary>
/// Log severities, with Error as 0 and Debug as 3.
/// </summary>
public enum LogType
{
    Error,
    Warning,
    Info,
    Debug
}
