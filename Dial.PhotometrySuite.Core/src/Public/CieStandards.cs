using System.Collections.Generic;
using System.Linq;
using Dial.PhotometrySuite.Core.MathFunctions;

namespace Dial.PhotometrySuite.Core.Public
{
    /// <summary>
    /// The loci of the CIE chromaticity diagrams (2° observer) and the colours of the spectrum.
    /// </summary>
    public static class CieStandards
    {
        private static readonly ICie15SpectralCalculations Cie15 = new Cie15SpectralCalculations();

        private static readonly int[] Nanometres = Colorimetry.Wavelengths(1);

        /// <summary>Spectral locus on the CIE 1931 xy diagram, 380 to 780 nm by 1 nm.</summary>
        public static IReadOnlyList<Vector2D> ColorSpace1932 { get; } = Nanometres.Select(nm =>
        {
            var cmf = Colorimetry.Cmf1931[nm];
            var sum = cmf.Sum();
            return new Vector2D(cmf[0] / sum, cmf[1] / sum);
        }).ToList();

        /// <summary>Spectral locus on the CIE 1960 (u, v) diagram.</summary>
        public static IReadOnlyList<Vector2D> ColorSpace1960 { get; } = ColorSpace1932
            .Select(p => Cie15.GetCie1960UcsCoordinates(new CieXYZ(p.X, p.Y, 1)))
            .Select(uv => new Vector2D(uv.U, uv.V)).ToList();

        /// <summary>Spectral locus on the CIE 1976 (u', v') diagram.</summary>
        public static IReadOnlyList<Vector2D> ColorSpace1976 { get; } = ColorSpace1960
            .Select(p => Cie15.GetCie1976UcsLuvCoordinates(new CieUvUcs(p.X, p.Y)))
            .Select(uv => new Vector2D(uv.U, uv.V)).ToList();

        /// <summary>
        /// Planckian locus, xy (Z = 1) of black bodies from 1000 K to 25000 K, in steps of 5 mired.
        /// </summary>
        public static IReadOnlyList<CieXYZ> BlackBody { get; } = Enumerable.Range(0, 193).Select(i =>
        {
            var kelvin = 1e6 / (1000 - 5 * i);
            var xyz = Colorimetry.Tristimulus(Nanometres, (_, nm) => Colorimetry.Planck(nm, kelvin), Colorimetry.Cmf1931);
            var sum = xyz.Sum();
            return new CieXYZ(xyz[0] / sum, xyz[1] / sum, 1);
        }).ToList();

        /// <summary>Colours (0xAARRGGBB) of the spectral locus, 380 to 780 nm by 1 nm.</summary>
        public static IReadOnlyList<uint> RgbColours { get; } = ColorSpace1932.Select(p => Cie15.GetRgbColorFromCie(p.X, p.Y)).ToList();
    }
}
