/*
 * Reads an integer from a registry key and value name; the fallback defaults to null.
 */
namespace LuminaireDataTools.Abstracts;

public interface IRegistryAccess
{
    int? GetInt(string key, string value, int? fallback = null);
}
