/*
 * Holds a luminous area's geometry, its photometry and its lamp list, and computes its projected
 * area for a viewing direction. Assigning a photometric object links it back to this object and
 * makes it recompute its luminance values, which divide by GetProjectedArea. Shape2D, Size and the
 * four heights should therefore be set before the photometry is assigned, or it must be assigned
 * again after they change.
 */
using System;
using System.Collections.Generic;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Extensions;

namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj
{
    public class UldLightEmittingObject : IUldLightEmittingObject
    {
        private IUldPhotometricObject _photometricObject;

        public UldLightEmittingObject(bool isEmergency, IUldDataItem parent)
        {
            Parent = parent;
        }

        public IUldDataItem Parent { get; set; }
        public string Name { get; set; } = string.Empty;
        public LumDistType DistType { get; set; }
        public LightEmittingPartShape Shape2D { get; set; }
        public Vector3D Position { get; set; } = new Vector3D(0, 0, 0);
        public Vector3D Rotation { get; set; } = new Vector3D(0, 0, 0);
        public Vector3D Size { get; set; } = new Vector3D(0, 0, 0);
        public double HeightC0 { get; set; }
        public double HeightC90 { get; set; }
        public double HeightC180 { get; set; }
        public double HeightC270 { get; set; }
        public bool IsAbsolutePhotometry { get; set; }
        public IList<IUldLampData> LampDatas { get; } = new List<IUldLampData>();

        public IUldPhotometricObject PhotometricObject
        {
            get => _photometricObject;
            set
            {
                _photometricObject = value;
                if (value != null)
                {
                    // The back link has to be set before the calculation, because the luminance
                    // step reads UldLightEmittingObject to get the area; without the link every
                    // luminance comes out 0.
                    value.UldLightEmittingObject = this;
                    // Its luminance values follow this object's luminous area.
                    value.CalculateIntensitiesDependentParameters();
                }
            }
        }

        /// <summary>
        /// The bottom (a rectangle, or a circle of diameter Size.Y) seen under |cos G|, and each
        /// side that faces the viewer seen under its share of sin G; a circular area has a
        /// cylinder of the mean height as its side.
        /// </summary>
        public double GetProjectedArea(double cInDegree, double gInDegree)
        {
            // down is the bottom's share of the view; toC0 and toC90 are the horizontal parts of
            // the view toward C0 and C90, and a negative value means the view faces C180 or C270.
            double c = cInDegree.ToRadian(), g = gInDegree.ToRadian();
            double down = Math.Abs(Math.Cos(g)), toC0 = Math.Cos(c) * Math.Sin(g), toC90 = Math.Sin(c) * Math.Sin(g);
            // For a circular area at G 90 only the side remains, the diameter times the mean
            // height: Size.Y 0.2 with all heights 0.05 gives 0.2 · 0.05 = 0.01 m².
            if (Shape2D == LightEmittingPartShape.Circular)
            {
                return Math.PI * Size.Y * Size.Y / 4 * down + Size.Y * (HeightC0 + HeightC90 + HeightC180 + HeightC270) / 4 * Math.Sin(g);
            }

            // A side counts only when it faces the viewer, for example the C0 side when toC0 > 0.
            // X 0.6, Y 1.2, all heights 0.1, C 0 and G 60 give 0.72 · 0.5 + 0.6 · 0.1 · 0.866 ≈
            // 0.412 m².
            return Size.X * Size.Y * down
                   + Size.X * (HeightC0 * Math.Max(toC0, 0) + HeightC180 * Math.Max(-toC0, 0))
                   + Size.Y * (HeightC90 * Math.Max(toC90, 0) + HeightC270 * Math.Max(-toC90, 0));
        }
    }
}
