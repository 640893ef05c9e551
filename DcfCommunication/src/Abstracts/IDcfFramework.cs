using System;

namespace DcfCommunication.Abstracts
{
    public interface IDcfFramework : IDisposable
    {
        /// <summary>
        /// Lets us find all RalneRen Clients
        /// </summary>
        /// <returns>All RalneRen Client Ids or an empty array if none exist</returns>
        string[]? GetRalnerenClientIds();
        
        /// <summary>
        /// The target names where the receiver should put the data, such as a KnownTargets value.
        /// </summary>
        IWrappedMessage CreateMessageForSendingUlds(byte[] uldBytes, string target);

        IWrappedMessage CreateMessageForManufValidRequest(string manufacturer);
        
        IWrappedMessage CreateMessageForManufFeatureRequest(string manufacturer);
        
        /// <summary>
        /// Lets us send a message to another client that is already registered to the current DCF session
        /// </summary>
        /// <param name="message">The message to send</param>
        /// <param name="destinations">The clients to send the message to</param>
        bool SendMessage(IWrappedMessage message, params string[] destinations);

        /// <summary>
        /// Sends a message to another client that is registered to the current DCF session,
        /// then waits for a response to that message and returns it back to the caller.
        /// </summary>
        /// <param name="message">The messge to send</param>
        IWrappedMessage? SendMessageWithReply(IWrappedMessage message);
    }
}
