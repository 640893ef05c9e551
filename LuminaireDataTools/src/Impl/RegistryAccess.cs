/*
 * Reads integer values from the Windows registry through Microsoft.Win32.Registry.
 */
using LuminaireDataTools.Abstracts;
using Microsoft.Win32;

namespace LuminaireDataTools.Impl
{
    /// <inheritdoc />
    public class RegistryAccess : IRegistryAccess
    {
        private static IRegistryAccess _defaultInstance;

        /// <summary>
        /// The default <see cref="IRegistryAccess"/> of this library.
        /// </summary>
        public static IRegistryAccess DefaultInstance => _defaultInstance ?? (_defaultInstance = new RegistryAccess());

        /// <inheritdoc />
        public int? GetInt(string key, string value, int? fallback = null)
        {
            // GetValue returns fallback when the value name is missing and null when the key is
            // missing. A stored non-integer value makes the cast throw.
            return (int?)Registry.GetValue(key, value, fallback);
        }
    }
}
