using DcfCommunication.Abstracts;
using Dial.Communication.Net;

namespace DcfCommunication
{
    /// <summary>
    /// MessageFactory interface is used to make it easier to
    /// mock the factory, factory class is easy to build, the Framework
    /// and the Message is harder to mock as the server is not in the same process
    /// </summary>
    internal sealed class WrappedMessageFactoryWindows : IWrappedMessageFactory
    {
        private static IWrappedMessageFactory? _defaultInstance;
        public static IWrappedMessageFactory DefaultInstance => _defaultInstance ?? (_defaultInstance = new WrappedMessageFactoryWindows());

        /// <summary>
        /// Each call builds a new message, so messages are never shared between requests.
        /// </summary>
        public IWrappedMessage ManufacturerValidRequest() => new WrappedMessage(new Message(MessageTypes.ManufValidRequest));
        
        public IWrappedMessage ManufacturerFeaturesRequest() => new WrappedMessage(new Message(MessageTypes.ManufFeaturesRequest));

        public IWrappedMessage UldData() => new WrappedMessage(new Message(MessageTypes.ULDData));
    }
}
