/*
 * Adapts a wrapped framework to the communicator interface, registering as a client with a fixed
 * name, key and the OfferUld flag. Every send runs inside the framework's Communicate callback.
 * Plain sends go to each destination in turn, while reply sends hand the message to the framework
 * and wrap whatever comes back. This class owns the wrapped framework and disposes it.
 */
using Dial.Communication.Net;
using System;
using System.Collections.Generic;
using DcfCommunication.Abstracts;

namespace DcfCommunication
{
    internal sealed class CommunicationFramework : ICommunicationFramework
    {
        private const string UldCreatorKey = "YOUR-CLIENT-SECURE-KEY";

        /// <summary>
        /// Registration flags, static and shared by every instance.
        /// </summary>
        private static readonly List<string> Flags = new List<string>
        {
            KnownFlags.OfferUld
        };

        private readonly IWrappedFramework _framework;

        public bool IsRunnable { get; }

        public CommunicationFramework(ICommunicationFactory factory)
        {
            _framework = factory.CreateWrappedFramework(
                "LuminaireDataTools",
                UldCreatorKey,
                Flags);

            // On other platforms the factory returns the shared Linux instance, whose calls throw,
            // so callers can check this first.
            IsRunnable = _framework is WrappedFrameworkWindows;
        }

        public IEnumerable<string> GetClientIDsForFlag(string flag) =>
            _framework.GetClientIDsForFlag(flag);

        public bool SendMessage(IWrappedMessage message, params string[] destinations)
        {
            return _framework.Communicate(communicator =>
            {
                // Send requires a ref reply slot, but its content is not read here.
                Message reply = null!;
                foreach (var destination in destinations)
                    communicator.Send(destination, message.DcfMessage, ref reply);
            });
        }

        public IWrappedMessage? SendMessageWithReply(IWrappedMessage message)
        {
            // Stays null if the callback never runs, which is why the result is nullable. The bool
            // from Communicate is ignored.
            IWrappedMessage? reply = null;
            _framework.Communicate(communicator =>
            {
                communicator.Send(message.DcfMessage, out var dcfReply);
                reply = new WrappedMessage(dcfReply);
            });

            return reply;
        }

        public void Dispose()
        {
            _framework.Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer also disposes the wrapped framework, for instances never explicitly
        /// disposed; it is null there when its creation threw in the constructor.
        /// </summary>
        ~CommunicationFramework()
        {
            _framework?.Dispose();
        }
    }
}
