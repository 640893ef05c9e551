/*
 * Builds the LDT and IES exporters and returns each only through its public interface; the IES
 * exporter class itself is internal.
 */
using Dial.PhotometrySuite.Core;
using Dial.PhotometrySuite.Export.Eulumdat;
using Dial.PhotometrySuite.Export.IESNA;
using Dial.PhotometrySuite.Export.Public;

namespace Dial.PhotometrySuite.Export;

public static class Module
{
    public static ILdtExport CreateLdtExport()
    {
        return new LdtExport();
    }

    /// <summary>
    /// Street makes the IES export write its planes and rows from a copy rotated by 90°; the
    /// default Common writes them from an unrotated copy.
    /// </summary>
    public static IIesExport CreateIesExport(ReferenceSystem refSystem = ReferenceSystem.Common)
    {
        return new IesExport(refSystem);
    }
}
