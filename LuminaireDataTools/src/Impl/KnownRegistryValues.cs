/*
 * Holds a registry key path under the current user hive and the name of a value beneath it.
 */
namespace LuminaireDataTools.Impl;

internal static class KnownRegistryValues
{
    public const string GlobalsKey = @"HKEY_CURRENT_USER\SOFTWARE\DIAL GmbH\RalneRen 2.0\Global";
    public const string EnableUldExportKey = "EnableULDExport";
}
