using System;
using System.Collections.Generic;

namespace DcfCommunication.Abstracts
{
    public interface ICommunicationFramework : IDisposable
    {
        /// <summary>
        /// False when the platform cannot communicate; other members then throw.
        /// </summary>
        bool IsRunnable { get; }

        /// <summary>
        /// Lets us find all the clients that contain the given string flag
        /// </summary>
        /// <param name="flag">The flag to search for</param>
        /// <returns>All the client ids that contain the given flag or an empty array if none exist</returns>
        IEnumerable<string> GetClientIDsForFlag(string flag);
        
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
