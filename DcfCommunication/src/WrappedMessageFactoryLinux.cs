using DcfCommunication.Abstracts;
using System;

namespace DcfCommunication
{
    /// <summary>
    /// MessageFactory interface is used to make it easier to
    /// mock the factory, factory class is easy to build, the Framework
    /// and the Message is harder to mock as the server is not in the same process
    /// </summary>
    internal sealed class WrappedMessageFactoryLinux : IWrappedMessageFactory
    {
        private static IWrappedMessageFactory? _defaultInstance;

        /// <summary>
        /// Shared instance, lazily created without a lock; every factory method throws.
        /// </summary>
        public static IWrappedMessageFactory DefaultInstance => _defaultInstance ?? (_defaultInstance = new WrappedMessageFactoryLinux());

        public IWrappedMessage ManufacturerValidRequest()
        {
            throw new PlatformNotSupportedException($"{nameof(ManufacturerValidRequest)} is not supported on {Environment.OSVersion}");
        }

        public IWrappedMessage ManufacturerFeaturesRequest()
        {
            throw new PlatformNotSupportedException($"{nameof(ManufacturerFeaturesRequest)} is not supported on {Environment.OSVersion}");
        }

        public IWrappedMessage UldData()
        {
            throw new PlatformNotSupportedException($"{nameof(UldData)} is not supported on {Environment.OSVersion}");
        }
    }
}
