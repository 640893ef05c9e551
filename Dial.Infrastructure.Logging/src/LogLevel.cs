namespace Dial.Infrastructure.Logging
{
    /// <summary>
    /// Severity of a log entry, lowest first: a filter passes the entries at or above its level.
    /// </summary>
    public enum LogLevel
    {
        Info,
        Error
    }
}
