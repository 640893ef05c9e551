/*
 * Single query for whether ULD export is enabled in the profile.
 */
namespace LuminaireDataTools.Abstracts;

public interface IRalnerenProfile
{
    bool IsUldExportEnabled();
}
