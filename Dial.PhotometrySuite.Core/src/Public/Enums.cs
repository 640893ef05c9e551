namespace Dial.PhotometrySuite.Core.Public
{
    /// <summary>
    /// Eulumdat symmetry indicator Isym (0-4), under the names of the LDT and IES exporters and
    /// of the luminaire data tools.
    /// </summary>
    public enum LdtSymmetry
    {
        None = 0,
        /// <summary>Rotationally symmetric: one C plane stands for all.</summary>
        IsotropicRotation = 1,
        Rotational = IsotropicRotation,
        Horizontally = IsotropicRotation,
        /// <summary>Symmetric to the C0-C180 plane: C0 to C180 are stored.</summary>
        MirrorCPlane0_180 = 2,
        HorizontalPlanes = MirrorCPlane0_180,
        C0ToC180 = MirrorCPlane0_180,
        /// <summary>Symmetric to the C90-C270 plane: C270 to C90 are stored.</summary>
        MirrorCPlane90_270 = 3,
        C90ToC270 = MirrorCPlane90_270,
        /// <summary>Symmetric to both planes: C0 to C90 are stored.</summary>
        MirrorCPlane0_90 = 4,
        QuadrantalPlanes = MirrorCPlane0_90,
        C0ToC90 = MirrorCPlane0_90
    }

    /// <summary>
    /// Eulumdat type indicator Ityp: 1 point source with symmetry about the vertical axis, 2 linear
    /// luminaire, 3 point source with any other symmetry.
    /// </summary>
    public enum LdtGeometry
    {
        None = 0,
        CRound = 1,
        IdeallyCircular = CRound,
        CLinear = 2,
        CQuadrangular = 3,
        IdeallRectangular = CQuadrangular
    }

    public enum InterpolationType
    {
        Linear,
        LinearAngular,
        Quadratic,
        CubicSpline
    }

    /// <summary>
    /// How the parsed data is handed back; stored with the data.
    /// </summary>
    public enum LorReturnMode
    {
        Automatic,
        ReturnNewData,
        ReturnSummingObject,
        ReturnLor100Or80,
        WL_OTHER
    }

    /// <summary>
    /// Where a distribution sends its light: only below the horizon, only above, or both. In chart
    /// settings None (CCH, their default) lets the chart take it from the data.
    /// </summary>
    public enum LdcType
    {
        None = 0,
        CCH = None,
        DirectHalfSpace = 1,
        Direct = DirectHalfSpace,
        /// <summary>The cartesian chart's name for light only below the horizon (angles up to 90°).</summary>
        CosCSinG = DirectHalfSpace,
        Downwards = DirectHalfSpace,
        IndirectHalfSpace = 2,
        Indirect = IndirectHalfSpace,
        Upwards = IndirectHalfSpace,
        BothHalfSpaces = 3
    }

    /// <summary>
    /// Units of shown lengths and illuminances; Metric and Imperial name the length units.
    /// </summary>
    public enum CommonUnits
    {
        Meter,
        Metric = Meter,
        Feet,
        Imperial = Feet,
        Lux,
        FootCandle
    }

    /// <summary>
    /// Shapes of the luminous opening as IESNA LM-63 codes them by the signs of width, length and
    /// height (X = width, Y = length, Z = height; Minus = given as a negative diameter). 0 is unset.
    /// </summary>
    public enum LightEmittingObjectShape
    {
        Point = 1,
        Square,
        Cuboid,
        MinusXMinusZSquare,
        MinusXMinusZLengthWhd,
        MinusXMinusZWhd,
        MinusXMinusZWhdLength,
        MinusXMinusZyXyZ,
        MinusXMinusZYXYZLenghtWhd,
        MinusXYZSquare,
        MinusXYZLengthwhd,
        XMinusZSquare,
        XMinusZLengthwhd,
        XYMinuszSquare,
        XYMinusZWidthWhd
    }
}
