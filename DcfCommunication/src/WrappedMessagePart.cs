/*
 * Wraps one library MessagePart and reads typed values from it. It can read its own string, or
 * strings and booleans from its child parts under a key. It checks each DataType first, so a part
 * of the wrong type yields false or is skipped rather than read.
 */
using DcfCommunication.Abstracts;
using Dial.Communication.Net;
using Dial.Communication.Net.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DcfCommunication
{
    public class WrappedMessagePart : IWrappedMessagePart
    {
        public MessagePart DcfMessagePart { get; }

        public WrappedMessagePart(MessagePart messagePart)
        {
            DcfMessagePart = messagePart;
        }

        public bool TryGetString(out string part)
        {
            // Set to empty so callers still get a non-null string when the type check fails.
            part = string.Empty;
            
            if (DcfMessagePart.DataType != DataType.String)
                return false;

            part = DcfMessagePart.String();
            return true;
        }

        /// <summary>
        /// Non-string parts under the key are dropped, so the list can be shorter than the part
        /// count, or empty.
        /// </summary>
        public List<string> GetStrings(string key) => GetParts(key)
            .Where(x => x.DataType == DataType.String)
            .Select(x => x.String())
            .ToList();

        public bool TryGetBoolPart(string key, out bool part, int idx = 0)
        {
            part = default;

            var parts = GetParts(key);
            // A missing index and a non-boolean part both return false with part left false, so
            // callers cannot tell them apart.
            if (idx >= parts.Count)
                return false;

            var boolPart = parts[idx];

            if (boolPart.DataType != DataType.Boolean) 
                return false;

            part = boolPart.Boolean();
            return true;
        }

        private List<MessagePart> GetParts(string key) => DcfMessagePart.GetParts(key).ToList();
    }
}
