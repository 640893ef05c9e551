using System;
using System.Collections.Generic;
using System.Linq;
using DcfCommunication;
using DcfCommunication.Abstracts;
using Dial.Communication.Net;
using Xunit;

namespace Dial.Tests.Foundation
{
    public class DcfCommunicationTests
    {
        /// <summary>Builds real messages; its communicator (this platform's, which refuses) must never be reached.</summary>
        private sealed class MessageOnlyFactory : ICommunicationFactory, IWrappedMessageFactory
        {
            public ICommunicationFramework CreateCommunicator() => CommunicationFactory.DefaultInstance.CreateCommunicator();
            public IWrappedFramework CreateWrappedFramework(string clientName, string clientSecureKey, List<string> flags) => null!;
            public IWrappedMessageFactory CreateMessageFactory() => this;
            public IWrappedMessage ManufacturerValidRequest() => new WrappedMessage(new Message(MessageTypes.ManufValidRequest));
            public IWrappedMessage ManufacturerFeaturesRequest() => new WrappedMessage(new Message(MessageTypes.ManufFeaturesRequest));
            public IWrappedMessage UldData() => new WrappedMessage(new Message(MessageTypes.ULDData));
        }

        [Fact]
        public void UldMessageHoldsEntityVersionPayloadAndTarget()
        {
            var framework = new DcfFramework(new MessageOnlyFactory());

            var message = framework.CreateMessageForSendingUlds(new byte[] { 1, 2, 3 }, KnownTargets.Database);

            Assert.Equal(MessageTypes.ULDData, message.DcfMessage.Type);
            Assert.True(message.TryGetPart(KnownMessageParts.Entity, out var entity));
            Assert.True(entity!.TryGetString(out var entityName));
            Assert.Equal(KnownMessageContents.UldData.Entity, entityName);
            Assert.Equal(KnownMessageContents.UldData.EntityVersion, message.GetParts(KnownMessageParts.EntityVersion).Single().DcfMessagePart.Integer());
            Assert.Equal(new byte[] { 1, 2, 3 }, message.GetParts(KnownMessageParts.Uld).Single().DcfMessagePart.Binary());
            Assert.Equal(new[] { KnownTargets.Database }, message.GetParts(KnownMessageParts.Target).Select(p => p.DcfMessagePart.String()));
            Assert.False(message.TryGetPart(KnownMessageParts.Target, out var missing, 1));
            Assert.Null(missing);
        }

        [Fact]
        public void SendMessageWithoutDestinationsReturnsFalseWithoutTheFramework()
        {
            var framework = new DcfFramework(new MessageOnlyFactory());
            var message = framework.CreateMessageForManufValidRequest("Maker");

            Assert.False(framework.SendMessage(message));
        }

        [Fact]
        public void MessagePartReadsStringsBooleansAndNestedParts()
        {
            var group = new MessagePart();
            group.AddPart(KnownMessageParts.ManufacturerName, "Maker", 0);
            group.AddPart(KnownMessageParts.ManufacturerName, 7, 1);
            group.AddPart(KnownMessageParts.Valid, true, 0);
            var message = new WrappedMessage(new Message(MessageTypes.ManufValidRequest));
            message.DcfMessage.AddPart(KnownMessageParts.Flag, group, 0);

            Assert.True(message.TryGetPart(KnownMessageParts.Flag, out var part));
            Assert.False(part!.TryGetString(out _));
            Assert.Equal(new[] { "Maker" }, part.GetStrings(KnownMessageParts.ManufacturerName));
            Assert.True(part.TryGetBoolPart(KnownMessageParts.Valid, out var valid));
            Assert.True(valid);
            Assert.False(part.TryGetBoolPart(KnownMessageParts.Valid, out _, 1));
            Assert.False(part.TryGetBoolPart(KnownMessageParts.ManufacturerName, out _));
        }
    }
}
