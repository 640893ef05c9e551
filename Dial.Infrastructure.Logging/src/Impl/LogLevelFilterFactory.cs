using System;

namespace Dial.Infrastructure.Logging.Impl
{
    /// <summary>
    /// Hands the entries at or above the given level to the loggers of the inner factory.
    /// </summary>
    public class LogLevelFilterFactory : ILoggerFactory
    {
        private readonly ILoggerFactory _inner;
        private readonly LogLevel _minimumLevel;

        public LogLevelFilterFactory(ILoggerFactory inner, LogLevel minimumLevel)
        {
            _inner = inner;
            _minimumLevel = minimumLevel;
        }

        /// <summary>
        /// The inner logger is wrapped per type, so every type is filtered at the same level.
        /// </summary>
        public ILogger CreateForType<T>() => new FilterLogger(_inner.CreateForType<T>(), _minimumLevel);

        private sealed class FilterLogger : ILogger
        {
            private readonly ILogger _inner;
            private readonly LogLevel _minimumLevel;

            public FilterLogger(ILogger inner, LogLevel minimumLevel)
            {
                _inner = inner;
                _minimumLevel = minimumLevel;
            }

            public void Log(LogLevel level, string? message, Exception? exception)
            {
                // Relies on the enum order: with minimum Error, Info entries are dropped; with
                // minimum Info, all entries pass.
                if (level >= _minimumLevel)
                    _inner.Log(level, message, exception);
            }
        }
    }
}
