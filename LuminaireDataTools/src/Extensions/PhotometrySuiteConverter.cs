/*
 * Extension methods translate symmetry and interpolation enums in both directions between the
 * photometry suite library and the unified luminaire data types. Each is a switch mapping
 * same-named members one to one. Any value with no case, such as an undefined integer cast to the
 * enum, falls to a default: None for symmetry, Linear for interpolation. Both directions share a
 * method name, so the compiler picks the overload by the receiver's enum type.
 */
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Extensions;

public static class PhotometrySuiteConverter
{
    /// <summary>
    /// Example: suite C0ToC90 returns unified C0ToC90; any suite member without a case returns
    /// None.
    /// </summary>
    public static LdtSymmetry ToUnifiedLuminaireData(this Dial.PhotometrySuite.Core.Public.LdtSymmetry symmetry)
    {
        // The bare LdtSymmetry resolves to the unified type through the using directive, so the
        // suite enum must be written fully qualified, since both share the name.
        LdtSymmetry ldtSymmetry;
        switch (symmetry)
        {
            case Dial.PhotometrySuite.Core.Public.LdtSymmetry.C0ToC180:
                ldtSymmetry = UnifiedLuminaireDataTools.Abstract.Photometry.LdtSymmetry.C0ToC180;
                break;
            case Dial.PhotometrySuite.Core.Public.LdtSymmetry.C90ToC270:
                ldtSymmetry = UnifiedLuminaireDataTools.Abstract.Photometry.LdtSymmetry.C90ToC270;
                break;
            case Dial.PhotometrySuite.Core.Public.LdtSymmetry.C0ToC90:
                ldtSymmetry = UnifiedLuminaireDataTools.Abstract.Photometry.LdtSymmetry.C0ToC90;
                break;
            case Dial.PhotometrySuite.Core.Public.LdtSymmetry.Horizontally:
                ldtSymmetry = UnifiedLuminaireDataTools.Abstract.Photometry.LdtSymmetry.Horizontally;
                break;
            case Dial.PhotometrySuite.Core.Public.LdtSymmetry.None:
                ldtSymmetry = UnifiedLuminaireDataTools.Abstract.Photometry.LdtSymmetry.None;
                break;
            // Reached for values without a case, e.g. an enum cast from 99; it yields None, the
            // same as the explicit None case.
            default:
                ldtSymmetry = UnifiedLuminaireDataTools.Abstract.Photometry.LdtSymmetry.None;
                break;
        }

        return ldtSymmetry;
    }

    /// <summary>
    /// Suite interpolation to unified: Linear and CubicSpline map to themselves.
    /// </summary>
    public static InterpolationType ToUnifiedLuminaireData(this Dial.PhotometrySuite.Core.Public.InterpolationType interpolation)
    {
        InterpolationType interpolationType;
        switch (interpolation)
        {
            case Dial.PhotometrySuite.Core.Public.InterpolationType.Linear:
                interpolationType = UnifiedLuminaireDataTools.Abstract.Photometry.InterpolationType.Linear;
                break;
            case Dial.PhotometrySuite.Core.Public.InterpolationType.CubicSpline:
                interpolationType = UnifiedLuminaireDataTools.Abstract.Photometry.InterpolationType.CubicSpline;
                break;
            // Every other suite value becomes Linear, so the result is always one of the two
            // unified members named here.
            default:
                interpolationType = UnifiedLuminaireDataTools.Abstract.Photometry.InterpolationType.Linear;
                break;
        }

        return interpolationType;
    }
    
    /// <summary>
    /// Inverse of the first method: unified C0ToC180 goes to suite C0ToC180 and back to unified
    /// C0ToC180, and likewise for each of the five listed members.
    /// </summary>
    public static Dial.PhotometrySuite.Core.Public.LdtSymmetry ToPhotometrySuite(this LdtSymmetry symmetry)
    {
        Dial.PhotometrySuite.Core.Public.LdtSymmetry ldtSymmetry;
        switch (symmetry)
        {
            case LdtSymmetry.C0ToC180:
                ldtSymmetry = Dial.PhotometrySuite.Core.Public.LdtSymmetry.C0ToC180;
                break;
            case LdtSymmetry.C90ToC270:
                ldtSymmetry = Dial.PhotometrySuite.Core.Public.LdtSymmetry.C90ToC270;
                break;
            case LdtSymmetry.C0ToC90:
                ldtSymmetry = Dial.PhotometrySuite.Core.Public.LdtSymmetry.C0ToC90;
                break;
            case LdtSymmetry.Horizontally:
                ldtSymmetry = Dial.PhotometrySuite.Core.Public.LdtSymmetry.Horizontally;
                break;
            case LdtSymmetry.None:
                ldtSymmetry = Dial.PhotometrySuite.Core.Public.LdtSymmetry.None;
                break;
            // Unlisted unified values become suite None.
            default:
                ldtSymmetry = Dial.PhotometrySuite.Core.Public.LdtSymmetry.None;
                break;
        }
        return ldtSymmetry;
    }

    /// <summary>
    /// Mirrors the suite-to-unified interpolation mapping, so a round trip keeps Linear and
    /// CubicSpline unchanged.
    /// </summary>
    public static Dial.PhotometrySuite.Core.Public.InterpolationType ToPhotometrySuite(this InterpolationType interpolation)
    {
        Dial.PhotometrySuite.Core.Public.InterpolationType interpolationType;
        switch (interpolation)
        {
            case InterpolationType.Linear:
                interpolationType = Dial.PhotometrySuite.Core.Public.InterpolationType.Linear;
                break;
            case InterpolationType.CubicSpline:
                interpolationType = Dial.PhotometrySuite.Core.Public.InterpolationType.CubicSpline;
                break;
            // Any other unified value becomes suite Linear.
            default:
                interpolationType = Dial.PhotometrySuite.Core.Public.InterpolationType.Linear;
                break;
        }
        return interpolationType;
    }
}
