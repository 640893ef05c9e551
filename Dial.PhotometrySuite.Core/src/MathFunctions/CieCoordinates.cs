namespace Dial.PhotometrySuite.Core.MathFunctions
{
    /// <summary>
    /// A colour on the CIE 1931 diagram: chromaticity x and y in X and Y (the third value, e.g.
    /// the luminance, is not read by the conversions).
    /// </summary>
    public readonly record struct CieXYZ(double X, double Y, double Z);

    /// <summary>
    /// Chromaticity on a uniform chromaticity scale: CIE 1960 (u, v) or CIE 1976 (u', v').
    /// </summary>
    public readonly record struct CieUvUcs(double U, double V);

    /// <summary>
    /// Red-green (a') and yellow-blue (b') coordinates of CAM02-UCS.
    /// </summary>
    public readonly record struct CieCamUcs(double A, double B);

    public readonly record struct Vector2D(double X, double Y);
}
