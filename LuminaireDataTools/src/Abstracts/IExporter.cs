/*
 * Renders a polar diagram as bytes, at a given size and graphics format, from any of three
 * photometric sources, and serializes a photometric object into LDT file bytes.
 */
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Abstracts;

public interface IExporter
{
    byte[] CreatePolarDiagram(IUldPhotometricObject photometricObject, int size, GfxFormat format);
    
    byte[] CreatePolarDiagram(IPhotometryData photometryData, int size, GfxFormat format);
    byte[] CreatePolarDiagram(IUldLightEmittingObject uldLightEmittingObj, int size, GfxFormat format);
    
    byte[] CreateLdtFile(IUldPhotometricObject photometricObject);
}
