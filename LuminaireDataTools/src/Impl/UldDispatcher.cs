/*
 * Checks ULD products and sends them, saved to a byte array, through a DCF framework to the
 * running client ids it reports, with "Project" or "UserDatabase" as the target. Both public send
 * methods run the same null and validity checks and then share SendWithDcf. Each outcome,
 * including no product, an invalid product, no clients and a failed send, comes back as a
 * DispatchStatus value instead of an exception. The framework and the validator are disposed only
 * when the internal constructor created them.
 */
using System;
using System.Linq;
using DcfCommunication;
using DcfCommunication.Abstracts;
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract;

namespace LuminaireDataTools.Impl
{
    /// <inheritdoc />
    public sealed class UldDispatcher : IUldDispatcher
    {
        private readonly IDcfFramework _framework;

        private readonly IProductValidator _productValidator;

        private readonly bool _shouldDispose;

        private static IUldDispatcher _defaultInstance;

        // ReSharper disable once ConvertToAutoProperty
        /// <summary>
        /// default instance of <see cref="IUldDispatcher"/>
        /// </summary>
        public static IUldDispatcher DefaultInstance => _defaultInstance
                                                        ?? (_defaultInstance = new UldDispatcher(DcfFramework.DefaultInstance, ProductValidator.DefaultInstance));

        /// <summary>
        /// Chains to the public constructor, which sets _shouldDispose to false; this body runs
        /// afterwards and sets it to true, so owned dependencies get disposed.
        /// </summary>
        internal UldDispatcher() : this(new DcfFramework(), new ProductValidator())
        {
            _shouldDispose = true;
        }

        /// <summary>
        /// creates a new instance of <see cref="UldDispatcher"/> with the given dependencies
        /// </summary>
        public UldDispatcher(IDcfFramework framework, IProductValidator productValidator)
        {
            _framework = framework;
            _productValidator = productValidator;

            _shouldDispose = false;
        }

        /// <inheritdoc />
        public DispatchStatus SendToProject(IUldProduct product)
        {
            // Null is caught before the validator, so the validator never receives null.
            if (product == null)
            {
                return DispatchStatus.NoProduct;
            }
            if (!_productValidator.IsProductValid(product))
            {
                return DispatchStatus.InvalidProduct;
            }

            return SendWithDcf(product, "Project");
        }

        /// <inheritdoc />
        public DispatchStatus SendToDatabase(IUldProduct product)
        {
            if (product == null)
            {
                return DispatchStatus.NoProduct;
            }
            if (!_productValidator.IsProductValid(product))
            {
                return DispatchStatus.InvalidProduct;
            }

            return SendWithDcf(product, "UserDatabase");
        }

        private DispatchStatus SendWithDcf(IUldProduct product, string target)
        {
            // A null or empty client list means no running RalneRen instance is found, and this is
            // reported without serialising the product.
            var clientIds = _framework.GetRalnerenClientIds();

            if (clientIds == null || !clientIds.Any())
            {
                return DispatchStatus.RalnerenNotRunning;
            }

            // The product is saved only after at least one client id is found, and the whole id
            // list is passed to SendMessage with a single message.
            var uld = product.SaveToArray();
            var message = _framework.CreateMessageForSendingUlds(uld, target);

            // A false result becomes Failed; exceptions from the framework are not caught here and
            // reach the caller.
            if (!_framework.SendMessage(message, clientIds))
            {
                return DispatchStatus.Failed;
            }

            return DispatchStatus.Sent;
        }

        /// <summary>
        /// With injected dependencies this does nothing, leaving the caller to dispose them.
        /// </summary>
        private void DisposeFramework()
        {
            if (!_shouldDispose)
            {
                return;
            }

            _framework.Dispose();
            _productValidator.Dispose();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            DisposeFramework();

            // SuppressFinalize stops the finaliser from running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// finaliser
        /// </summary>
        ~UldDispatcher()
        {
            // Disposes owned dependencies when Dispose was never called.
            DisposeFramework();
        }
    }
}
