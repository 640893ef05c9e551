/*
 * Checks how ULD products are dispatched to a host. The default creator refuses project sends on
 * this platform. A dispatcher wired to a framework with no running host either rejects a product
 * on its manufacturer or reports that nothing is running. The dispatcher test builds its chain in
 * order (framework, plugin helper, validator, dispatcher), each part taking the ones before it. A
 * theory also checks how manufacturer names are normalised.
 */
using System;
using System.Collections.Generic;
using DcfCommunication;
using DcfCommunication.Abstracts;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Abstract;
using Xunit;

namespace Dial.Tests.Uld
{
    public class DispatchTests
    {
        /// <summary>The Windows communication path, here against the host-link stand-in.</summary>
        private sealed class WindowsPath : ICommunicationFactory
        {
            /// <summary>
            /// Each communicator gets this factory, so it builds its wrapped framework and its
            /// messages through the Windows types below.
            /// </summary>
            public ICommunicationFramework CreateCommunicator() => new CommunicationFramework(this);
            public IWrappedFramework CreateWrappedFramework(string clientName, string clientSecureKey, List<string> flags) => new WrappedFrameworkWindows(clientName, clientSecureKey, flags);
            public IWrappedMessageFactory CreateMessageFactory() => WrappedMessageFactoryWindows.DefaultInstance;
        }

        private static IUldProduct Panel() => (IUldProduct)UldCreator.DefaultInstance.CreateFromFile(UldData.File("panel.ldt"));

        [Fact]
        public void SendToProject_OnThisPlatform_EndsInTheRefusal()
        {
            // There are three refusals: a project send throws, a database send of null reports
            // NoProduct, and export is switched off in the default profile.
            Assert.Throws<PlatformNotSupportedException>(() => UldCreator.DefaultInstance.SendToProject(Panel()));
            Assert.Equal(DispatchStatus.NoProduct, UldCreator.DefaultInstance.SendToDatabase(null!));
            Assert.False(RalnerenProfile.DefaultInstance.IsUldExportEnabled());
        }

        [Fact]
        public void WithNoHost_TheManufacturerCheckNeverPasses_AndNothingIsSent()
        {
            var framework = new DcfFramework(new WindowsPath());
            var pluginHelper = new PluginHelper(framework);
            var validator = new ProductValidator(framework, pluginHelper, RalnerenProfile.DefaultInstance);
            var dispatcher = new UldDispatcher(framework, validator);
            var product = Panel();

            Assert.False(pluginHelper.IsRalnerenRunning());
            // The panel comes in flagged LtLiuEd, a creator whose manufacturer is checked, so here
            // the check fails and the dispatcher stops at InvalidProduct.
            Assert.False(validator.IsProductValid(product));
            Assert.False(validator.IsProductValidToSaveFile(product));
            Assert.Equal(DispatchStatus.InvalidProduct, dispatcher.SendToProject(product));
            // Creators that are not checked pass, and then find no host to send to.
            product.CreatorFlag = UldCreatorFlag.LuminaireDataTools;
            Assert.True(validator.IsProductValidToSaveFile(product));
            Assert.Equal(DispatchStatus.RalnerenNotRunning, dispatcher.SendToDatabase(product));
        }

        [Theory]
        [InlineData("zumtobel staff", "ZUMTOBEL")]
        [InlineData("Foo Ltd", "FOO LTD")]
        [InlineData(null, "")]
        public void ManufacturerNames_AreMappedToTheKnownName(string? name, string expected)
        {
            // Known text maps to a fixed short name, other names are upper-cased, and null gives
            // the empty string.
            Assert.Equal(expected, PluginHelper.DefaultInstance.GetCorrectManufacturerName(name!));
        }
    }
}
