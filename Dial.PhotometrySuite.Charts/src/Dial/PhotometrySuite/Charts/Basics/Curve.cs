/*
 * A named series of line-plot samples, drawn against a reference axis with a stroke-and-fill style
 * and optionally closed as a polygon.
 */
namespace Dial.PhotometrySuite.Charts.Basics
{
    using Gfx.Interface;
    using System.Collections.ObjectModel;
    using System.Diagnostics;

    [DebuggerDisplay("{RefAxis.ToString()} > {Text} > ({Samples.Count})")]
    internal class Curve
    {
        public ObservableCollection<LinePlotSample> Samples { get; } = new ObservableCollection<LinePlotSample>();

        public Curve(Axis refAxis, string text, IStrokeAndFillStyle strokeAndFillStyle, bool isPolygon = false)
        {
            Text = text;
            Style = strokeAndFillStyle;
            RefAxis = refAxis;
            IsPolygon = isPolygon;
        }

        /// <summary>
        /// Replaces the initially created collection with the one passed in, so the curve and the
        /// caller share it and later changes by either are seen by both.
        /// </summary>
        public Curve(ObservableCollection<LinePlotSample> samples, Axis refAxis, string description, IStrokeAndFillStyle strokeAndFillStyle, bool isPolygon = false) : this(refAxis, description, strokeAndFillStyle, isPolygon)
        {
            this.Samples = samples;
        }

        public string Text { get; }
        public Axis RefAxis { get; }
        public bool IsPolygon { get; }
        public IStrokeAndFillStyle Style { get; }
    }
}
