/*
 * Provides the non-Windows framework as one shared instance. Lookups and communication throw
 * PlatformNotSupportedException naming the member and the OS version, and disposing does nothing.
 */
using System;
using System.Collections.Generic;
using DcfCommunication.Abstracts;
using Dial.Communication.Net;

namespace DcfCommunication
{
    internal sealed class WrappedFrameworkLinux : IWrappedFramework
    {
        #region Singleton

        private static IWrappedFramework? _defaultInstance;
        public static IWrappedFramework DefaultInstance => _defaultInstance ?? (_defaultInstance = new WrappedFrameworkLinux());

        #endregion Singleton

        public IEnumerable<string> GetClientIDsForFlag(string flag)
        {
            throw new PlatformNotSupportedException($"{nameof(GetClientIDsForFlag)} is not supported on {Environment.OSVersion}");
        }

        public bool Communicate(CommunicateDelegate communicateDelegate)
        {
            throw new PlatformNotSupportedException($"{nameof(Communicate)} is not supported on {Environment.OSVersion}");
        }

        /// <summary>
        /// Empty because this one shared instance is handed to every communicator, and each of them
        /// disposes it. A real dispose would break the others.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
