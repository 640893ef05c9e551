/*
 * Computes luminance for a light-emitting object as its interpolated intensity per unit flux,
 * times flux, divided by the area the object shows toward the C/G direction. The radian entry
 * converts to degrees and forwards to the degree entry. The degree entry validates its input and
 * gets intensity from the injected IPhotometryCalculatorLegacy. The area comes from the object's
 * size and four side heights, scaled by 1000 into a SurfaceData and passed to a box, sphere or
 * cylinder formula.
 */
using System;
using LuminaireDataTools.Abstracts;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Extensions;

namespace LuminaireDataTools.Impl
{
    /// <summary>
    /// Luminaire data tools leo calculator legacy.
    /// </summary>
    public class LeoCalculatorLegacy : ILeoCalculatorLegacy
    {
        /// <summary>
        /// Calculator legacy.
        /// Used for photometric specific calculations.
        /// </summary>
        private readonly IPhotometryCalculatorLegacy _calculatorLegacy;

        /// <summary>
        /// Filled on the first access of DefaultInstance and reused after that.
        /// </summary>
        private static ILeoCalculatorLegacy _defaultInstance;

        /// <summary>
        /// Returns the default instance of the <seealso cref="LeoCalculatorLegacy"/>.
        /// </summary>
        public static ILeoCalculatorLegacy DefaultInstance => _defaultInstance ?? (_defaultInstance = new LeoCalculatorLegacy(PhotometryCalculatorLegacy.DefaultInstance));

        /// <summary>
        /// Initializes a new instance of the <see cref="LeoCalculatorLegacy"/> class.
        /// </summary>
        public LeoCalculatorLegacy() : this(new PhotometryCalculatorLegacy())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LeoCalculatorLegacy"/> class.
        /// </summary>
        public LeoCalculatorLegacy(IPhotometryCalculatorLegacy calculatorLegacy)
        {
            _calculatorLegacy = calculatorLegacy;
        }

        /// <inheritdoc />
        public double CalculateLuminanceRadianLegacy(IUldLightEmittingObject leo, double cInRadian, double gInRadian, double flux)
        {
            var cInDegree = cInRadian.ToDegree();
            var gInDegree = gInRadian.ToDegree();

            return CalculateLuminanceDegreeLegacy(leo, cInDegree, gInDegree, flux);
        }

        /// <inheritdoc />
        public double CalculateLuminanceDegreeLegacy(IUldLightEmittingObject leo, double cInDegree, double gInDegree, double flux)
        {
            if (flux <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(flux), flux, "flux must be positive");
            }

            if (cInDegree < -360 || cInDegree > 360)
            {
                throw new ArgumentOutOfRangeException(nameof(cInDegree), cInDegree, "cInDegree must between -360 and 360");
            }

            if (gInDegree < 0 || gInDegree > 180)
            {
                throw new ArgumentOutOfRangeException(nameof(gInDegree), gInDegree, "gInDegree must between 0 and 180");
            }

            if (leo.PhotometricObject == null)
            {
                throw new ArgumentException("Calculate luminance is only available when PhotometricObject is not null");
            }

            // The legacy lookup returns 0 outside the distribution's G range or inside its cutoff
            // band, which makes the final result 0 whatever the area.
            var intensity = _calculatorLegacy.GetIntensityDegreeLegacy(leo.PhotometricObject, cInDegree, gInDegree, InterpolationType.Linear);

            if (flux.ApproxZero())
            {
                flux = leo.LampDatas.Count == 0 ? 0 : leo.LampDatas[0].TotalFlux;
            }

            // GetArea multiplies sizes by 1000, so dividing by 1e6 gives the area in the square of
            // the object's own unit. For example, a 0.1 × 0.2 box seen at G 0° gives 20000 / 1e6 =
            // 0.02.
            double area = GetArea(leo, cInDegree, gInDegree) / 1e6;

            // A zero area, such as from a zero size, would divide by zero, so intensity times flux
            // is returned without the division.
            if (area == 0)
            {
                return intensity * flux;
            }

            // Example: 0.5 per unit flux, flux 1000 and area 0.02 give 0.5 / 0.02 × 1000 = 25000.
            return intensity / area * flux;
        }

        /// <summary>
        /// Round shapes get width 0, so they never take the box path. Without a positive width, a
        /// length equal to HeightC0 is treated as a sphere and anything else as a cylinder.
        /// </summary>
        private double GetArea(IUldLightEmittingObject leo, double cInDegree, double gInDegree)
        {
            SurfaceData surface = new SurfaceData()
            {
                Width = leo.Shape2D == LightEmittingPartShape.Round ? 0 : leo.Size.X * 1000,
                Length = leo.Size.Y * 1000,
                HeightC0 = leo.HeightC0 * 1000,
                HeightC90 = leo.HeightC90 * 1000,
                HeightC180 = leo.HeightC180 * 1000,
                HeightC270 = leo.HeightC270 * 1000,
            };

            double cInRadian = cInDegree.ToRadian();
            double gInRadian = gInDegree.ToRadian();

            if (surface.HasBoxShape())
            {
                return GetProjectedAreaBoxShape(surface, cInRadian, gInRadian);
            }

            if (surface.HasSphereShape())
            {
                return GetProjectedAreaSphere(surface);
            }

            return GetProjectedAreaCylinderShape(surface, gInRadian);
        }

        /// <summary>
        /// The end disc of diameter Length shrinks with |cos G| and the side rectangle Length ×
        /// HeightC0 grows with sin G; C plays no part. Example: Length 100 and HeightC0 50 give
        /// about 7854 at G 0° and about 5000 at G 90°.
        /// </summary>
        private double GetProjectedAreaCylinderShape(SurfaceData surface, double gInRadian)
        {
            double sideArea = surface.Length * surface.HeightC0;

            return surface.Length * surface.Length * Math.PI / 4d * Math.Abs(Math.Cos(gInRadian)) + (sideArea * Math.Sin(gInRadian));
        }
        
        private double GetProjectedAreaSphere(SurfaceData surface)
        {
            return Math.PI * (surface.Length * surface.Length) / 4;
        }

        private double GetProjectedAreaBoxShape(SurfaceData surface, double cInRadian, double gInRadian)
        {
            double area = 0;

            // This is a unit view vector. At G 0° it points along -z like the floor normal; at G
            // 90°, C 0° and C 90° point it along +x and +y.
            var viewVector = new Vector3D(Math.Cos(cInRadian) * Math.Sin(gInRadian), Math.Sin(cInRadian) * Math.Sin(gInRadian), -Math.Cos(gInRadian));

            var scalarProduct = VectorNormalFloor * viewVector;
            // The floor product equals cos G and is taken as an absolute value, so the floor
            // counts from either side. For example, a 200 × 100 floor at G 60° adds 10000.
            area += surface.Width * surface.Length * Math.Abs(scalarProduct);

            var areaC0 = surface.Length * surface.HeightC0;

            // Zero-height sides are skipped, and a negative product is floored at 0, so only faces
            // turned toward the view add area. Example: HeightC0 20 with Length 100 at C 0° and G
            // 60° adds 2000 × sin 60° ≈ 1732.
            if (areaC0 > double.Epsilon)
            {
                scalarProduct = VectorNormalC0 * viewVector;
                area += areaC0 * Math.Max(scalarProduct, 0);
            }

            var areaC90 = surface.Width * surface.HeightC90;

            if (areaC90 > double.Epsilon)
            {
                scalarProduct = VectorNormalC90 * viewVector;
                area += areaC90 * Math.Max(scalarProduct, 0);
            }

            var areaC180 = surface.Length * surface.HeightC180;

            if (areaC180 > double.Epsilon)
            {
                scalarProduct = VectorNormalC180 * viewVector;
                area += areaC180 * Math.Max(scalarProduct, 0);
            }

            var areaC270 = surface.Width * surface.HeightC270;

            if (areaC270 > double.Epsilon)
            {
                scalarProduct = VectorNormalC270 * viewVector;
                area += areaC270 * Math.Max(scalarProduct, 0);
            }

            return area;
        }

        private class SurfaceData
        {
            public double Width { get; set; }

            public double Length { get; set; }

            public double HeightC0 { get; set; }

            public double HeightC90 { get; set; }

            public double HeightC180 { get; set; }

            public double HeightC270 { get; set; }

            public bool HasBoxShape()
            {
                return Width > 0;
            }

            public bool HasSphereShape()
            {
                // A difference below double.Epsilon means Length and HeightC0 must be exactly
                // equal.
                return Math.Abs(Length - HeightC0) < double.Epsilon && !HasBoxShape();
            }
        }

        /// <summary>
        /// These are face normals in the view vector's frame. The C0 and C180 faces span Length,
        /// and the C90 and C270 faces span Width.
        /// </summary>
        private static readonly Vector3D VectorNormalC0 = new Vector3D(1, 0, 0);
        private static readonly Vector3D VectorNormalC90 = new Vector3D(0, 1, 0);
        private static readonly Vector3D VectorNormalC180 = new Vector3D(-1, 0, 0);
        private static readonly Vector3D VectorNormalC270 = new Vector3D(0, -1, 0);
        private static readonly Vector3D VectorNormalFloor = new Vector3D(0, 0, -1);
    }
}
