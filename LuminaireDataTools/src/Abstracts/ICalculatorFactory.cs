/*
 * Builds a luminance calculator for a light emitting object, or an intensity and luminance
 * calculator for a photometric object.
 */
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Abstracts;

public interface ICalculatorFactory
{
    ILeoCalculator CreateLeoCalculator(IUldLightEmittingObject leo);
    IPhotometryCalculator CreatePhotometryCalculator(IUldPhotometricObject photometricObject);
}
