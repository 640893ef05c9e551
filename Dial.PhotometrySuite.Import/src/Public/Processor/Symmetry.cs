using System;
using System.Collections.Generic;
using System.Linq;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Import.Public.Processor
{
    /// <summary>
    /// Fills the C planes that a symmetric file leaves out with the planes they mirror.
    /// </summary>
    internal static class Symmetry
    {
        /// <summary>
        /// The stored angles with their mirror images, 0 to below 360.
        /// </summary>
        public static double[] FullAngles(double[] stored, LdtSymmetry symmetry)
        {
            return stored.SelectMany(a => Images(a, symmetry)).Select(a => Math.Round(a, 6)).Distinct().OrderBy(a => a).ToArray();
        }

        /// <summary>
        /// Values for every full angle, copied plane by plane (gCount each) from the stored plane
        /// nearest to the angle or one of its mirror images (the only one for rotational symmetry).
        /// </summary>
        public static double[] Expand(double[] fullAngles, double[] storedAngles, double[] storedValues, int gCount, LdtSymmetry symmetry)
        {
            var result = new double[fullAngles.Length * gCount];
            for (var j = 0; j < fullAngles.Length; j++)
            {
                var images = Images(fullAngles[j], symmetry).ToArray();
                var k = Enumerable.Range(0, storedAngles.Length).OrderBy(i => images.Min(a => Distance(storedAngles[i], a))).First();
                Array.Copy(storedValues, k * gCount, result, j * gCount, gCount);
            }

            return result;
        }

        /// <summary>
        /// C0-C180 symmetry mirrors C to 360 - C, C90-C270 symmetry to 180 - C, both to all four.
        /// </summary>
        private static IEnumerable<double> Images(double c, LdtSymmetry symmetry)
        {
            var images = symmetry switch
            {
                LdtSymmetry.MirrorCPlane0_180 => new[] { c, 360 - c },
                LdtSymmetry.MirrorCPlane90_270 => new[] { c, 180 - c },
                LdtSymmetry.MirrorCPlane0_90 => new[] { c, 360 - c, 180 - c, 180 + c },
                _ => new[] { c }
            };
            return images.Select(a => ((a % 360) + 360) % 360);
        }

        private static double Distance(double a, double b)
        {
            var d = ((a - b) % 360 + 360) % 360;
            return Math.Min(d, 360 - d);
        }
    }
}
