/*
 * Wraps a single message part and reads typed values from it or from its keyed child parts,
 * returning false on a type or index mismatch.
 */
using Dial.Communication.Net;
using System.Collections.Generic;

namespace DcfCommunication.Abstracts
{
    public interface IWrappedMessagePart
    {
        MessagePart DcfMessagePart { get; }

        bool TryGetString(out string part);
        List<string> GetStrings(string key);
        bool TryGetBoolPart(string key, out bool part, int idx = 0);
    }
}
