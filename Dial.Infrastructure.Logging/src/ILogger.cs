using System;

namespace Dial.Infrastructure.Logging
{
    public interface ILogger
    {
        /// <summary>
        /// Writes one entry; message and exception may each be missing.
        /// </summary>
        void Log(LogLevel level, string? message, Exception? exception);

        void Error(string message) => Log(LogLevel.Error, message, null);

        void Error(Exception exception) => Log(LogLevel.Error, null, exception);

        void Error(Exception exception, string message) => Log(LogLevel.Error, message, exception);
    }
}
