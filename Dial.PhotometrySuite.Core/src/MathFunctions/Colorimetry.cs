using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Core.MathFunctions
{
    /// <summary>
    /// The CIE tables (embedded from src/Data, one row per nm: nm, values) and the sums over them.
    /// </summary>
    internal static class Colorimetry
    {
        /// <summary>CIE 1931 2° colour-matching functions x̄, ȳ, z̄, 360 to 830 nm by 1 nm.</summary>
        public static readonly Dictionary<int, double[]> Cmf1931 = ReadTable("cie1931_2deg_cmf_1nm.csv");

        /// <summary>CIE 1964 10° colour-matching functions, 360 to 830 nm by 1 nm.</summary>
        public static readonly Dictionary<int, double[]> Cmf1964 = ReadTable("cie1964_10deg_cmf_1nm.csv");

        /// <summary>CIE daylight components S0, S1, S2, 300 to 830 nm by 5 nm.</summary>
        public static readonly Dictionary<int, double[]> DaylightComponents = ReadTable("cie_daylight_s0_s1_s2_5nm.csv");

        /// <summary>Reflectances of the 99 TM-30 colour evaluation samples, 360 to 830 nm by 5 nm.</summary>
        public static readonly Dictionary<int, double[]> Ces99 = ReadTable("tm30_ces99_reflectance_5nm.csv");

        /// <summary>The visible range, 380 to 780 nm, in steps of the given nm.</summary>
        public static int[] Wavelengths(int step) => Enumerable.Range(0, 400 / step + 1).Select(i => 380 + i * step).ToArray();

        /// <summary>
        /// Planck's law, relative spectral radiance of a black body at the wavelength in nm
        /// (c2 = 1.4388e-2 m K as CIE 15 gives it).
        /// </summary>
        public static double Planck(double nm, double kelvin)
        {
            var metre = nm * 1e-9;
            return 1.0 / (Math.Pow(metre, 5) * (Math.Exp(1.4388e-2 / (metre * kelvin)) - 1.0));
        }

        /// <summary>Tristimulus sums X, Y, Z of the spectral power at the wavelengths.</summary>
        public static double[] Tristimulus(int[] wavelengths, Func<int, int, double> power, Dictionary<int, double[]> cmf)
        {
            var xyz = new double[3];
            for (var i = 0; i < wavelengths.Length; i++)
            {
                var p = power(i, wavelengths[i]);
                for (var c = 0; c < 3; c++)
                {
                    xyz[c] += p * cmf[wavelengths[i]][c];
                }
            }
            return xyz;
        }

        /// <summary>CIE 1960 (u, v) of the spectral power, 2° observer.</summary>
        public static CieUvUcs Uv1960(int[] wavelengths, Func<int, int, double> power)
        {
            var xyz = Tristimulus(wavelengths, power, Cmf1931);
            var d = xyz[0] + 15 * xyz[1] + 3 * xyz[2];
            return new CieUvUcs(4 * xyz[0] / d, 6 * xyz[1] / d);
        }

        private static Dictionary<int, double[]> ReadTable(string name)
        {
            using var stream = typeof(Colorimetry).Assembly.GetManifestResourceStream(name)!;
            using var reader = new StreamReader(stream);
            var table = new Dictionary<int, double[]>();
            string? line;
            while ((line = reader.ReadLine()) != null)
            {
                var values = line.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                table[(int)values[0]] = values.Skip(1).ToArray();
            }
            return table;
        }
    }

    internal class Cie15SpectralCalculations : ICie15SpectralCalculations
    {
        public uint GetRgbColorFromCie(CieXYZ xyz) => GetRgbColorFromCie(xyz.X, xyz.Y);

        /// <summary>
        /// XYZ of luminance 1 to linear sRGB (IEC 61966-2-1), negative channels cut to 0, scaled
        /// so the brightest channel is 1, then gamma-encoded.
        /// </summary>
        public uint GetRgbColorFromCie(double x, double y)
        {
            if (y <= 0)
            {
                return 0;
            }
            var X = x / y;
            var Z = (1 - x - y) / y;
            var rgb = new[]
            {
                Math.Max(0, 3.2406 * X - 1.5372 - 0.4986 * Z),
                Math.Max(0, -0.9689 * X + 1.8758 + 0.0415 * Z),
                Math.Max(0, 0.0557 * X - 0.2040 + 1.0570 * Z)
            };
            var max = rgb.Max();
            if (max <= 0)
            {
                return 0;
            }
            return 0xFF000000u | Encode(rgb[0] / max) << 16 | Encode(rgb[1] / max) << 8 | Encode(rgb[2] / max);
        }

        public CieUvUcs GetCie1960UcsCoordinates(CieXYZ xyz)
        {
            var d = -2 * xyz.X + 12 * xyz.Y + 3;
            return new CieUvUcs(4 * xyz.X / d, 6 * xyz.Y / d);
        }

        public CieUvUcs GetCie1976UcsLuvCoordinates(CieUvUcs uv1960) => new CieUvUcs(uv1960.U, 1.5 * uv1960.V);

        private static uint Encode(double linear) =>
            (uint)Math.Round(255 * (linear <= 0.0031308 ? 12.92 * linear : 1.055 * Math.Pow(linear, 1 / 2.4) - 0.055));
    }
}
