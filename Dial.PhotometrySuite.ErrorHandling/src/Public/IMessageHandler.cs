using System;
using System.Collections.Generic;

namespace Dial.PhotometrySuite.ErrorHandling.Public
{
    /// <summary>
    /// Collects the messages (errors, warnings, information) that the photometry parts report
    /// without throwing.
    /// </summary>
    public interface IMessageHandler
    {
        IReadOnlyList<MessageEventArgs> Messages { get; }

        void SendMessage(object sender, MessageEventArgs e);
    }

    /// <summary>
    /// Information and Warning are also spelled Info and kWarning by some callers.
    /// </summary>
    public enum MessageType
    {
        Error,
        Warning,
        Information,
        Info = Information,
        kWarning = Warning
    }

    /// <summary>
    /// A problem found in one line of a photometry file.
    /// </summary>
    public class ParsingError
    {
        public ParsingError(int line, string content, string? description)
        {
            Line = line;
            Content = content;
            Description = description;
        }

        public int Line { get; }
        public string Content { get; }
        public string? Description { get; }

        public override string ToString() => $"Line {Line}: {Description} ({Content})";
    }

    public class MessageEventArgs : EventArgs
    {
        public MessageEventArgs(MessageType type, ParsingError error) : this(type, error.ToString())
        {
        }

        public MessageEventArgs(MessageType type, string message)
        {
            Type = type;
            Message = message;
        }

        public MessageType Type { get; }
        public string Message { get; }
    }

    /// <summary>
    /// Base of the photometry suite's exceptions; names the parameter or field at fault.
    /// </summary>
    [Serializable]
    public class PhotometrySuiteException : Exception
    {
        public PhotometrySuiteException(string paramName, string message) : base(message)
        {
        }

        public PhotometrySuiteException(string paramName, string message, Exception inner) : base(message, inner)
        {
        }
    }
}
