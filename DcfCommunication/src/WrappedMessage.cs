/*
 * Wraps a library Message, adding parts to it and reading them back as wrapped parts. Each read
 * wraps the current parts again, so every call returns a new list.
 */
using DcfCommunication.Abstracts;
using Dial.Communication.Net;
using System.Collections.Generic;
using System.Linq;

namespace DcfCommunication
{
    public class WrappedMessage : IWrappedMessage
    {
        public Message DcfMessage { get; }

        public WrappedMessage(Message dcfMessage)
        {
            DcfMessage = dcfMessage;
        }

        public void AddPart(string key, string value) => DcfMessage.AddPart(key, value, 0);
        public void AddPart(string key, int value) => DcfMessage.AddPart(key, value, 0);
        public void AddPart(string key, byte[] value) => DcfMessage.AddPart(key, value, 0);

        public bool TryGetPart(string key, out IWrappedMessagePart? part, int idx = 0)
        {
            part = null;

            var messageParts = GetParts(key);

            // idx counts parts that share the key. With two parts, idx 0 and 1 succeed, and idx 2
            // returns false with part null.
            if (idx >= messageParts.Count)
                return false;
            
            part = messageParts[idx];
            return true;
        }

        /// <summary>
        /// Wraps each library part separately, so changes to the returned list do not touch the
        /// message.
        /// </summary>
        public List<IWrappedMessagePart> GetParts(string key) => DcfMessage
            .GetParts(key)
            .Select(x => (IWrappedMessagePart)new WrappedMessagePart(x))
            .ToList();
    }
}
