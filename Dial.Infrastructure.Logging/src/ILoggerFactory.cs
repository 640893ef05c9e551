namespace Dial.Infrastructure.Logging
{
    public interface ILoggerFactory
    {
        /// <summary>
        /// A logger whose entries name the type T.
        /// </summary>
        ILogger CreateForType<T>();
    }
}
