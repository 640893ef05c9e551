/*
 * Chooses platform-specific implementations. On Windows it builds a new framework for each call
 * and returns one shared message factory. Elsewhere it returns shared instances whose operations
 * throw PlatformNotSupportedException.
 */
using DcfCommunication.Abstracts;
using DcfCommunication.Extensions;
using System.Collections.Generic;

namespace DcfCommunication
{
    public sealed class CommunicationFactory : ICommunicationFactory
    {
        #region Singleton

        private static ICommunicationFactory? _defaultInstance;
        public static ICommunicationFactory DefaultInstance => _defaultInstance ?? (_defaultInstance = new CommunicationFactory());

        #endregion Singleton

        /// <summary>
        /// Passes itself in, so the communicator gets its framework through this factory's platform
        /// check.
        /// </summary>
        public ICommunicationFramework CreateCommunicator() => new CommunicationFramework(this);

        public IWrappedFramework CreateWrappedFramework(string clientName, string clientSecureKey, List<string> flags)
        {
            // Non-Windows callers get the shared instance, and the name, key and flags are
            // ignored.
            if (!PlatformDetectionExtensions.IsWindows())
                return WrappedFrameworkLinux.DefaultInstance;

            return new WrappedFrameworkWindows(clientName, clientSecureKey, flags);
        }

        public IWrappedMessageFactory CreateMessageFactory()
        {
            if (!PlatformDetectionExtensions.IsWindows())
                return WrappedMessageFactoryLinux.DefaultInstance;

            return WrappedMessageFactoryWindows.DefaultInstance;
        }
    }
}
