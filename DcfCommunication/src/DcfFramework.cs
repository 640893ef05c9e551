/*
 * Offers the application-level API. It finds clients that accept ULD data, builds ULD and
 * manufacturer request messages from the factory's message types plus known part keys, and
 * forwards sends to the communicator. Both collaborators come from one factory in the constructor,
 * so a test can pass a factory that supplies mocks. The parameterless constructor and
 * DefaultInstance use the shared CommunicationFactory.
 */
using DcfCommunication.Abstracts;
using System;
using System.Linq;

namespace DcfCommunication
{
    public sealed class DcfFramework : IDcfFramework
    {
        private readonly ICommunicationFramework _framework;
        private readonly IWrappedMessageFactory _messageFactory;

        #region Singleton

        private static IDcfFramework? _defaultInstance;
        /// <summary>
        /// Created lazily on first access. This class never disposes it.
        /// </summary>
        public static IDcfFramework DefaultInstance => _defaultInstance ?? (_defaultInstance = new DcfFramework());

        #endregion Singleton

        public DcfFramework(ICommunicationFactory factory)
        {
            _framework = factory.CreateCommunicator();
            _messageFactory = factory.CreateMessageFactory();
        }

        public DcfFramework() : this(CommunicationFactory.DefaultInstance)
        {
        }

        /// <summary>
        /// Determines if within the current network there is a ralneren Client available
        /// </summary>
        public string[]? GetRalnerenClientIds() =>
            _framework.GetClientIDsForFlag(KnownFlags.AcceptUld)?.ToArray() ?? Array.Empty<string>();
        
        /// <summary>
        /// Adds four parts in fixed order: entity name "Luminaire", entity version 1, the raw ULD
        /// bytes and the target string. On non-Windows the message factory throws before any part
        /// is added.
        /// </summary>
        public IWrappedMessage CreateMessageForSendingUlds(byte[] uldBytes, string target)
        {
            var message = _messageFactory.UldData();

            message.AddPart(KnownMessageParts.Entity, KnownMessageContents.UldData.Entity);
            message.AddPart(KnownMessageParts.EntityVersion, KnownMessageContents.UldData.EntityVersion);
            message.AddPart(KnownMessageParts.Uld, uldBytes);
            message.AddPart(KnownMessageParts.Target, target);

            return message;
        }

        /// <summary>
        /// Both manufacturer requests share this shape: a typed empty message plus one ManufName
        /// part holding the given name.
        /// </summary>
        public IWrappedMessage CreateMessageForManufValidRequest(string manufacturer)
        {
            var message = _messageFactory.ManufacturerValidRequest();

            message.AddPart(KnownMessageParts.ManufacturerName, manufacturer);

            return message;
        }

        public IWrappedMessage CreateMessageForManufFeatureRequest(string manufacturer)
        {
            var message = _messageFactory.ManufacturerFeaturesRequest();
            
            message.AddPart(KnownMessageParts.ManufacturerName, manufacturer);

            return message;
        }
        
        /// <summary>
        /// An empty destination list returns false without calling the communicator, so Communicate
        /// never runs for it.
        /// </summary>
        public bool SendMessage(IWrappedMessage message, params string[] destinations) =>
            destinations.Any() && _framework.SendMessage(message, destinations);

        public IWrappedMessage? SendMessageWithReply(IWrappedMessage message) =>
            _framework.SendMessageWithReply(message);

        /// <summary>
        /// Only the communicator is disposed. The platform message factories are shared singletons,
        /// so they stay alive.
        /// </summary>
        public void Dispose()
        {
            _framework.Dispose();
            GC.SuppressFinalize(this);
        }

        ~DcfFramework()
        {
            // Null when the communicator's creation threw in the constructor.
            _framework?.Dispose();
        }
    }
}
