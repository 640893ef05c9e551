/*
 * Fills the photometry model from Eulumdat text by reading each field in the format's fixed order
 * through one FieldReader, so every read depends on all reads before it. The header and luminaire
 * data come first, then the lamp sets, direct ratios, and C and G angles. Only the stored C
 * planes' intensities follow; they are expanded to every C angle and wrapped, with the summed
 * flux, into one light emitting object.
 */
using System.Linq;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Import.Public.Processor
{
    /// <summary>
    /// Eulumdat: one field a line in the format's fixed order; lamp sets one after another; the
    /// intensities of the C planes that the symmetry Isym keeps.
    /// </summary>
    internal static class LdtReader
    {
        public static void Read(string text, IPhotometryData data, bool strict)
        {
            // Each line is paired with its 1-based number before it reaches the reader.
            var fields = new FieldReader(PhotometryFileTypeDetector.SplitLines(text).Select((l, i) => (l, i + 1)).ToList());
            var luminaire = data.ChangeModel;
            luminaire.Manufacturer = fields.Text();
            luminaire.Geometry = (LdtGeometry)fields.Integer();
            var symmetry = (LdtSymmetry)fields.Integer();
            var cCount = fields.Integer();
            // Dc is read only to advance the reader, because the C angles are read explicitly
            // later.
            fields.Number(); // Dc, follows from the C angles
            var gCount = fields.Integer();
            fields.Number(); // Dg
            luminaire.Metadata.ReportNumber = fields.Text();
            luminaire.ProductName = fields.Text();
            luminaire.ProductNumber = fields.Text();
            luminaire.Metadata.Filename = fields.Text();
            luminaire.Metadata.DateAndOperator = fields.Text();
            luminaire.Length = fields.Number();
            luminaire.Width = fields.Number();
            luminaire.Height = fields.Number();
            var leoSizes = fields.Numbers(6);
            fields.Number(); // DFF, calculated from the intensities
            // The file gives the light output ratio as a percentage, so 85 becomes 0.85.
            luminaire.LightOutputRatio = fields.Number() / 100;
            var conversionFactor = fields.Number();
            luminaire.Metadata.Tilt = fields.Number();

            var setCount = fields.Integer();
            for (var i = 0; i < setCount; i++)
            {
                // C# evaluates arguments left to right, so the six reads consume one lamp set's
                // fields in file order.
                luminaire.Equipments.Add((IEquipmentMutable)Core.Module.CreateEquipment(fields.Integer(), fields.Text(), fields.Number(), fields.Text(), fields.Text(), fields.Number()));
            }

            // The ten direct ratios come before the angles in the fixed order.
            luminaire.DirectRatios = fields.Numbers(10);
            var cAngles = fields.Numbers(cCount);
            var gAngles = fields.Numbers(gCount);

            // First stored plane (Mc1) and number of stored planes (Mc2 - Mc1 + 1).
            var (first, stored) = symmetry switch
            {
                LdtSymmetry.IsotropicRotation => (0, 1),
                LdtSymmetry.MirrorCPlane0_180 => (0, cCount / 2 + 1),
                LdtSymmetry.MirrorCPlane90_270 => (3 * cCount / 4, cCount / 2 + 1),
                LdtSymmetry.MirrorCPlane0_90 => (0, cCount / 4 + 1),
                _ => (0, cCount)
            };
            // The index wraps modulo cCount. With 24 planes and C90-C270 symmetry, first is 18 and
            // stored is 13, so indices 18 to 30 select C270 to C345 and then C0 to C90.
            var storedAngles = Enumerable.Range(first, stored).Select(k => cAngles[k % cCount]).ToArray();
            // The intensities are read as stored * gCount numbers, one stored plane after another,
            // and are then copied out to every angle in cAngles.
            var values = Symmetry.Expand(cAngles, storedAngles, fields.Numbers(stored * gCount), gCount, symmetry);
            if (strict)
            {
                // The end check runs only after the last intensity has been read, so in non-strict
                // mode any trailing text is ignored.
                fields.CheckEnd();
            }

            // The flux is summed over all lamp sets.
            var flux = luminaire.Equipments.Sum(e => e.LuminousFlux);
            // Any lamp set with a negative count marks the distribution as absolute.
            var isAbsolute = luminaire.Equipments.Any(e => e.Count < 0);
            var leo = Core.Module.CreateLightEmittingObject(Core.Module.CreateLightDistribution(null, cAngles, gAngles, values, symmetry, flux, isAbsolute));
            leo.Photometry.ConversionFactor = conversionFactor;
            (leo.Length, leo.Width, leo.HeightC0, leo.HeightC90, leo.HeightC180, leo.HeightC270) = (leoSizes[0], leoSizes[1], leoSizes[2], leoSizes[3], leoSizes[4], leoSizes[5]);
            // The luminaire receives exactly one light emitting object.
            luminaire.Leos.Add(leo);
        }
    }
}
