/*
 * Reads from the Windows registry whether ULD export is switched on.
 */
using DcfCommunication.Extensions;
using LuminaireDataTools.Abstracts;

namespace LuminaireDataTools.Impl
{
    public class RalnerenProfile : IRalnerenProfile
    {
        private static IRalnerenProfile _defaultInstance;

        private readonly IRegistryAccess _registryAccess;

        /// <summary>
        /// Created on first read around the registry access default instance, while the
        /// parameterless constructor creates a new registry access instead.
        /// </summary>
        public static IRalnerenProfile DefaultInstance => _defaultInstance ?? (_defaultInstance = new RalnerenProfile(RegistryAccess.DefaultInstance));

        public RalnerenProfile() : this(new RegistryAccess())
        {
        }

        public RalnerenProfile(IRegistryAccess registryAccess)
        {
            _registryAccess = registryAccess;
        }

        public bool IsUldExportEnabled()
        {
            // On every platform other than Windows, export is reported as disabled without
            // touching the registry.
            if (!PlatformDetectionExtensions.IsWindows())
            {
                return false;
            }

            var enableUldExport = _registryAccess.GetInt(KnownRegistryValues.GlobalsKey, KnownRegistryValues.EnableUldExportKey);

            // A missing value means disabled, and any nonzero value enables export, so 1 or -1
            // give true and 0 gives false.
            return enableUldExport != null && enableUldExport.Value != 0;
        }
    }
}
