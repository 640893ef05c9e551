using System.Collections.Generic;

namespace DcfCommunication.Abstracts
{
    /// <summary>
    /// communicationFactory interface is used to make it easier to
    /// mock the factory, factory class is easy to build, the communicationFramework
    /// and the communicationFrameworkMessage is harder to mock as the server is not
    /// in the same process
    /// </summary>
    public interface ICommunicationFactory
    {
        ICommunicationFramework CreateCommunicator();
        
        /// <summary>
        /// Flags are what other clients can look this client up by.
        /// </summary>
        IWrappedFramework CreateWrappedFramework(
            string clientName,
            string clientSecureKey,
            List<string> flags);
        
        IWrappedMessageFactory CreateMessageFactory();
    }
}
