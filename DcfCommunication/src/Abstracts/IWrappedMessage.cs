using Dial.Communication.Net;
using System.Collections.Generic;

namespace DcfCommunication.Abstracts
{
    /// <summary>
    /// MessageFactory interface is used to make it easier to
    /// mock the factory, factory class is easy to build, the communicationFramework
    /// and the communicationFrameworkMessage is harder to mock as the server is not
    /// in the same process
    /// </summary>
    public interface IWrappedMessage
    {
        Message DcfMessage { get; }

        void AddPart(string key, string value);
        void AddPart(string key, int value);
        void AddPart(string key, byte[] value);
        /// <summary>
        /// Returns false when idx is past the last part with that key.
        /// </summary>
        bool TryGetPart(string key, out IWrappedMessagePart? part, int idx = 0);
        List<IWrappedMessagePart> GetParts(string key);
    }
}
