/*
 * SendMessage appends each message to a private list and ignores the sender. Messages hands out
 * that same list through its read-only interface, so later sends show up there too.
 */
using System.Collections.Generic;
using Dial.PhotometrySuite.ErrorHandling.Public;

namespace Dial.PhotometrySuite.ErrorHandling
{
    /// <summary>
    /// Keeps every message it is sent, in order.
    /// </summary>
    internal class MessageHandler : IMessageHandler
    {
        private readonly List<MessageEventArgs> _messages = new List<MessageEventArgs>();

        public IReadOnlyList<MessageEventArgs> Messages => _messages;

        public void SendMessage(object sender, MessageEventArgs e)
        {
            _messages.Add(e);
        }
    }
}
