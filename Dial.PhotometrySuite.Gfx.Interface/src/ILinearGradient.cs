using System;
using System.Collections.Generic;
using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Gfx.Interface;

/// <summary>
/// Steps are colours with their offset in percent across the filled shape.
/// </summary>
public interface ILinearGradient : INonDrawable
{
    string Id { get; }

    GradientOrientation Orientation { get; set; }

    IList<Tuple<DialColorWrapper, int>> Steps { get; set; }
}
