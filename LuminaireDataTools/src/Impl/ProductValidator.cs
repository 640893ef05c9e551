using DcfCommunication;
using DcfCommunication.Abstracts;
using LuminaireDataTools.Abstracts;
using System;
using System.Linq;
using UnifiedLuminaireDataTools;
using UnifiedLuminaireDataTools.Abstract;

namespace LuminaireDataTools.Impl
{
    /// <inheritdoc />
    public sealed class ProductValidator : IProductValidator, IDisposable
    {
        private readonly IDcfFramework _framework;
        private readonly IPluginHelper _pluginHelper;
        private readonly IRalnerenProfile _ralnerenProfile;
        private readonly bool _shouldDispose;
        /// <summary>
        /// Lazily created on first read without a lock; the default instance shares the default
        /// framework, plugin helper and profile without owning them.
        /// </summary>
        private static IProductValidator _defaultInstance;

        /// <summary>
        /// The default instance of this library.
        /// </summary>
        public static IProductValidator DefaultInstance => _defaultInstance ?? (_defaultInstance = new ProductValidator(DcfFramework.DefaultInstance, PluginHelper.DefaultInstance, RalnerenProfile.DefaultInstance));

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductValidator"/> class.
        /// </summary>
        /// <remarks>
        /// Creates its own instance of helper classes.
        /// </remarks>
        public ProductValidator()
            : this(new DcfFramework(), new PluginHelper(), new RalnerenProfile())
        {
            // Only the framework is released on dispose; the PluginHelper and RalnerenProfile built
            // here are never disposed by this class.
            _shouldDispose = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductValidator"/> class.
        /// </summary>
        /// <remarks>
        /// Does not take ownership of the supplied helper classes. The caller
        /// remains responsible for disposing them.
        /// </remarks>
        public ProductValidator(IDcfFramework framework, IPluginHelper pluginHelper, IRalnerenProfile ralnerenProfile)
        {
            _framework = framework;
            _pluginHelper = pluginHelper;
            _ralnerenProfile = ralnerenProfile;
            _shouldDispose = false;
        }

        /// <inheritdoc />
        public bool IsProductValidToSaveFile(IUldProduct uldProduct)
        {
            // Export-Flag for not validly checked creators
            switch (uldProduct.CreatorFlag)
            {
                // These creators skip the manufacturer check with the running application and may
                // always save.
                case UldCreatorFlag.BallastDatabase:
                case UldCreatorFlag.Lia:
                case UldCreatorFlag.LuminaireDataTools:
                case UldCreatorFlag.Eulumdat2Uld:
                    return true;
            }

            // The name is normalised before the request so that aliases match the name the
            // application knows.
            var manufacturer = _pluginHelper.GetCorrectManufacturerName(uldProduct.Manufacturer);

            if (IsManufacturerValid(manufacturer) && DoesManufacturerHaveFlag(manufacturer, "SaveLuminaire"))
            {
                return true;
            }

            // When the manufacturer is unknown or lacks the flag, saving falls back to the
            // profile's ULD export setting.
            return _ralnerenProfile.IsUldExportEnabled();
        }

        /// <inheritdoc />
        public bool IsProductValid(IUldProduct uldProduct)
        {
            // Export-Flag for not validly checked creators
            switch (uldProduct.CreatorFlag)
            {
                case UldCreatorFlag.BallastDatabase:
                case UldCreatorFlag.Lia:
                case UldCreatorFlag.LuminaireDataTools:
                case UldCreatorFlag.Eulumdat2Uld:
                    return true;
            }

            // Unlike saving, offering has no profile fallback: an invalid or unflagged
            // manufacturer always yields false.
            var manufacturer = _pluginHelper.GetCorrectManufacturerName(uldProduct.Manufacturer);

            return IsManufacturerValid(manufacturer) &&
                   DoesManufacturerHaveFlag(manufacturer, "OfferULD");
        }

        private bool IsManufacturerValid(string manufacturer)
        {
            var requestMsg = _framework.CreateMessageForManufValidRequest(manufacturer);
            var replyMsg = _framework.SendMessageWithReply(requestMsg);
            // Any missing, malformed or foreign reply counts as invalid, so the method fails
            // closed.
            if (replyMsg is null)
            {
                return false;
            }

            if (!replyMsg.TryGetPart("ManufName", out var part))
            {
                return false;
            }

            if (part is null)
            {
                return false;
            }

            // The reply must echo the same name, matched case-sensitively, before its Valid flag
            // is trusted.
            if (!IsMessagePartForManufacturer(manufacturer, part))
            {
                return false;
            }

            if (!part.TryGetBoolPart("Valid", out var valid))
            {
                return false;
            }

            return valid;
        }

        private bool DoesManufacturerHaveFlag(string manufacturer, string requiredFlag)
        {
            var requestMsg = _framework.CreateMessageForManufFeatureRequest(manufacturer);
            var replyMsg = _framework.SendMessageWithReply(requestMsg);
            if (replyMsg is null)
            {
                return false;
            }

            // A reply may hold several ManufName parts; the flag counts only if it is found under
            // a part for this manufacturer, matched case-sensitively.
            return replyMsg.GetParts("ManufName")
                .Where(p => IsMessagePartForManufacturer(manufacturer, p))
                .Any(manufPart => manufPart.GetStrings("Flag")
                    .Any(flag => string.Equals(flag, requiredFlag, StringComparison.Ordinal)));
        }

        private bool IsMessagePartForManufacturer(string manufacturer, IWrappedMessagePart messagePart)
        {
            if (!messagePart.TryGetString(out var part))
            {
                return false;
            }

            return string.Equals(part, manufacturer, StringComparison.Ordinal);
        }

        private void DisposeFramework()
        {
            if (_shouldDispose)
            {
                _framework.Dispose();
            }
        }

        #region IDisposable Support

        /// <inheritdoc />
        public void Dispose()
        {
            DisposeFramework();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ProductValidator" /> class.
        /// </summary>
        /// <remarks>
        /// Disposes the framework (<see cref="DisposeFramework"/>)
        /// if it is owned by this instance.
        /// </remarks>
        ~ProductValidator()
        {
            DisposeFramework();
        }

        #endregion
    }
}
