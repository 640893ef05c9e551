/*
 * Wraps the library Framework on Windows, creating one per instance from the client name, secure
 * key and flags. Flag lookups and communication are forwarded to it. Construction runs under a
 * static semaphore of count one, so framework creation never overlaps across instances or threads.
 * A null lookup result becomes an empty array.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DcfCommunication.Abstracts;
using DcfCommunication.Extensions;
using Dial.Communication.Net;

namespace DcfCommunication
{
    internal sealed class WrappedFrameworkWindows : IWrappedFramework
    {
        /// <summary>
        /// Static, so the lock covers every instance rather than one object.
        /// </summary>
        private static readonly SemaphoreSlim SyncCommunication = new SemaphoreSlim(1,1);
        private readonly Framework _framework;

        public WrappedFrameworkWindows(
            string clientName,
            string clientSecureKey,
            List<string> flags)
        {
            // Sync returns the new framework, which lets the readonly field be assigned from
            // inside the lock.
            _framework = SyncCommunication.Sync(()=> new Framework(clientName, clientSecureKey, flags, null!, true));
        }

        public IEnumerable<string> GetClientIDsForFlag(string flag) =>
            _framework.GetClientIDsForFlag(flag) ?? Array.Empty<string>();

        public bool Communicate(CommunicateDelegate communicateDelegate) =>
            _framework.Communicate(communicateDelegate);
        
        /// <summary>
        /// The framework is disposed on both paths, including from the finalizer; it is null there
        /// when its constructor threw.
        /// </summary>
        private void Dispose(bool disposing)
        {
            _framework?.Dispose();
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        ~WrappedFrameworkWindows()
        {
            Dispose(false);
        }
    }
}
