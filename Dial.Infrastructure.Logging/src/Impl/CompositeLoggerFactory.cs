using System;
using System.Collections.Generic;
using System.Linq;

namespace Dial.Infrastructure.Logging.Impl
{
    /// <summary>
    /// Hands each entry to the loggers of all the given factories.
    /// </summary>
    public class CompositeLoggerFactory : ILoggerFactory
    {
        private readonly List<ILoggerFactory> _factories;

        public CompositeLoggerFactory(List<ILoggerFactory> factories)
        {
            _factories = factories;
        }

        /// <summary>
        /// Each call asks every factory for a new logger. The list order is the order in which
        /// entries are written.
        /// </summary>
        public ILogger CreateForType<T>() =>
            new CompositeLogger(_factories.Select(f => f.CreateForType<T>()).ToList());

        private sealed class CompositeLogger : ILogger
        {
            private readonly List<ILogger> _loggers;

            public CompositeLogger(List<ILogger> loggers)
            {
                _loggers = loggers;
            }

            public void Log(LogLevel level, string? message, Exception? exception)
            {
                // A logger that throws stops the entry from reaching the loggers after it.
                foreach (var logger in _loggers)
                    logger.Log(level, message, exception);
            }
        }
    }
}
