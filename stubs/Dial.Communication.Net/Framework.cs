// Stand-in for Dial.Communication.Net, the lighting-design host program's communication framework,
// which can't be had. Messages and their parts are real data. No host program runs on this
// machine: no client is registered for any flag, and Communicate has no session to talk through,
// so it returns false without running the delegate (callers then see no reply).
using System;
using System.Collections.Generic;
using System.Linq;
using Dial.Communication.Net.Interfaces;

namespace Dial.Communication.Net
{
    public delegate void CommunicateDelegate(Communicator communicator);

    public delegate void MessageReceivedDelegate(Message message);

    public enum MessageTypes
    {
        ManufValidRequest,
        ManufFeaturesRequest,
        ULDData
    }

    public sealed class Framework : IDisposable
    {
        public Framework(string clientName, string secureKey, List<string> flags, MessageReceivedDelegate messageReceived, bool register)
        {
        }

        /// <summary>No host session runs here, so no client is found for any flag.</summary>
        public string[]? GetClientIDsForFlag(string flag) => null;

        /// <summary>There is no session to communicate through: the delegate is not run.</summary>
        public bool Communicate(CommunicateDelegate communicateDelegate) => false;

        public void Dispose()
        {
        }
    }

    /// <summary>Handed to a CommunicateDelegate inside a session; none is opened here.</summary>
    public sealed class Communicator
    {
        public bool Send(string destination, Message message, ref Message reply) => false;

        public bool Send(Message message, out Message reply)
        {
            reply = null!;
            return false;
        }
    }

    /// <summary>Holds parts under keys; a key may hold several parts, in index order.</summary>
    public abstract class PartContainer
    {
        private readonly Dictionary<string, List<MessagePart>> _parts = new Dictionary<string, List<MessagePart>>();

        public void AddPart(string key, string value, int index) => AddPart(key, new MessagePart(DataType.String, value), index);
        public void AddPart(string key, int value, int index) => AddPart(key, new MessagePart(DataType.Integer, value), index);
        public void AddPart(string key, byte[] value, int index) => AddPart(key, new MessagePart(DataType.Binary, value), index);

        private void AddPart(string key, MessagePart part, int index)
        {
            if (!_parts.TryGetValue(key, out var parts))
                _parts[key] = parts = new List<MessagePart>();
            parts.Insert(Math.Min(index, parts.Count), part);
        }

        public IEnumerable<MessagePart> GetParts(string key) =>
            _parts.TryGetValue(key, out var parts) ? parts : Enumerable.Empty<MessagePart>();
    }

    public sealed class Message : PartContainer
    {
        public Message(MessageTypes type)
        {
        }
    }

    public sealed class MessagePart : PartContainer
    {
        private readonly object? _value;

        internal MessagePart(DataType dataType, object? value)
        {
            DataType = dataType;
            _value = value;
        }

        public DataType DataType { get; }

        public string String() => (string)_value!;
        public bool Boolean() => (bool)_value!;
    }
}

namespace Dial.Communication.Net.Interfaces
{
    public enum DataType
    {
        String,
        Boolean,
        Integer,
        Binary
    }
}
