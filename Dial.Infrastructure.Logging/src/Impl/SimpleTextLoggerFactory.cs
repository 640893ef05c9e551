using System;
using System.IO;

namespace Dial.Infrastructure.Logging.Impl
{
    /// <summary>
    /// Appends each entry as timestamped lines, with its level and the type name, to one text file.
    /// </summary>
    public class SimpleTextLoggerFactory : ILoggerFactory
    {
        /// <summary>
        /// Static, so all loggers of every factory in the process share one lock, even when they
        /// write to different files.
        /// </summary>
        private static readonly object FileLock = new object();
        private readonly string _file;

        public SimpleTextLoggerFactory(string file)
        {
            _file = file;
        }

        public ILogger CreateForType<T>() => new SimpleTextLogger(_file, typeof(T).FullName!);

        private sealed class SimpleTextLogger : ILogger
        {
            private readonly string _file;
            private readonly string _typeName;

            public SimpleTextLogger(string file, string typeName)
            {
                _file = file;
                _typeName = typeName;
            }

            public void Log(LogLevel level, string? message, Exception? exception)
            {
                // Local time with milliseconds. A missing message leaves the text after the colon
                // empty, and an exception follows on the next lines.
                var entry = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {_typeName}: {message}";
                if (exception != null)
                    entry += Environment.NewLine + exception;

                lock (FileLock)
                    File.AppendAllText(_file, entry + Environment.NewLine);
            }
        }
    }
}
