using System.Collections.Generic;

namespace Dial.PhotometrySuite.Gfx.Interface.Base;

/// <summary>
/// Shapes drawn together under one affine TransformMatrix (row-major 3x3, identity by default).
/// ArbitraryCode is device markup written after the children.
/// </summary>
public abstract class Group : IDrawable
{
    protected Group(IEnumerable<IDrawable> elements, string arbitraryCode = null, IClipPath clipPath = null)
    {
        Elements = elements;
        ArbitraryCode = arbitraryCode;
        ClipPath = clipPath;
    }

    public IEnumerable<IDrawable> Elements { get; set; }

    public string ArbitraryCode { get; set; }

    public IClipPath ClipPath { get; set; }

    public double[,] TransformMatrix { get; set; } = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };

    public abstract void Draw(IGfxDevice gfx);
}
