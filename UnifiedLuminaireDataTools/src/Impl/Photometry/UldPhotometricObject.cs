/*
 * Holds a photometry's angles and intensities, and CalculateIntensitiesDependentParameters derives
 * the cut-off angles, the C plane indexes and the luminance values from them. IntensityValues is
 * read as one block of GAngles.Length values per C plane, so it must hold CAngles.Length times
 * GAngles.Length values. The derived values change only when that method runs, which the linked
 * light emitting object triggers when this photometry is assigned to it.
 */
using System;
using System.Linq;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace UnifiedLuminaireDataTools.Impl.Photometry
{
    public class UldPhotometricObject : IUldPhotometricObject
    {
        public IUldLightEmittingObject UldLightEmittingObject { get; set; }
        public string Manufacturer { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Url { get; set; } = string.Empty;
        public string MeasureProtocol { get; set; } = string.Empty;
        public LdtSymmetry Symmetry { get; set; }
        public double CIncrement { get; set; }
        public double GIncrement { get; set; }
        public double[] CAngles { get; set; } = Array.Empty<double>();
        public double[] GAngles { get; set; } = Array.Empty<double>();
        public double[] IntensityValues { get; set; } = Array.Empty<double>();
        public double[] LuminanceValues { get; private set; } = Array.Empty<double>();
        public double[] DirectRatios { get; set; } = new double[10];
        public double Eta { get; set; }
        public double EtaBelow { get; set; }
        public double EtaAbove { get; set; }
        public double MeasureTilt { get; set; }
        public double CorrectionFactor { get; set; } = 1.0;
        public double CutoffBelow { get; private set; }
        public double CutoffAbove { get; private set; }
        public int C90Index { get; private set; }
        public int C180Index { get; private set; }
        public int C270Index { get; private set; }

        public void CalculateIntensitiesDependentParameters()
        {
            var gCount = GAngles.Length;
            // A G angle counts as lit when any C plane has a positive intensity at it; index c ·
            // gCount + g is plane c, angle g.
            bool IsLit(int g) => Enumerable.Range(0, CAngles.Length).Any(c => IntensityValues[c * gCount + g] > 0);

            // The dark range runs from the first G angle past the last lit one of the lower half to
            // the last one before the first lit one of the upper half.
            var lastLitBelow = Enumerable.Range(0, gCount).LastOrDefault(g => GAngles[g] <= 90 && IsLit(g), -1);
            var firstLitAbove = Enumerable.Range(0, gCount).FirstOrDefault(g => GAngles[g] >= 90 && IsLit(g), -1);
            // With G angles 0, 30, 60, 90, 120 and light only up to 60, lastLitBelow is 2 and
            // CutoffBelow is 90, while firstLitAbove is -1, which gives double.MaxValue. If
            // nothing below 90 is lit, CutoffBelow is -1.
            CutoffBelow = lastLitBelow < 0 ? -1 : GAngles[Math.Min(lastLitBelow + 1, gCount - 1)];
            CutoffAbove = firstLitAbove < 0 ? double.MaxValue : GAngles[Math.Max(firstLitAbove - 1, 0)];

            C90Index = FirstCIndexFrom(90);
            C180Index = FirstCIndexFrom(180);
            C270Index = FirstCIndexFrom(270);

            // i / gCount gives the C plane and i % gCount the G angle of each value, the same
            // layout that IsLit reads.
            LuminanceValues = IntensityValues.Select((value, i) => Luminance(value, CAngles[i / gCount], GAngles[i % gCount])).ToArray();
        }

        private int FirstCIndexFrom(double angle)
        {
            // The 1e-9 slack lets a stored 89.9999999999 count as 90. If no angle reaches the
            // target, the last index is used: C angles 0 to 75 in steps of 15 give 5 for all three
            // indexes.
            var index = Array.FindIndex(CAngles, a => a >= angle - 1e-9);
            return index < 0 ? CAngles.Length - 1 : index;
        }

        /// <summary>
        /// 0 where there is no luminous area to divide by.
        /// </summary>
        private double Luminance(double intensity, double c, double g)
        {
            // Because of the null check, a photometry that is not yet linked gets all-zero
            // luminances; the light emitting object's setter links it before calling the
            // calculation.
            var area = UldLightEmittingObject?.GetProjectedArea(c, g) ?? 0;
            return area > 0 ? intensity / area : 0;
        }
    }
}
