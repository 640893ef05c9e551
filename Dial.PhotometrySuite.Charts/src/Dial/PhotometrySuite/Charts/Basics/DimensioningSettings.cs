/*
 * Carries the inputs for one dimension line: the end points, the label value and width, the units,
 * the styles and the drawing flags.
 */
namespace Dial.PhotometrySuite.Charts.Basics
{
    using Gfx.Interface;

    internal class DimensioningSettings
    {
        public DimensioningSettings(TextStyle style, Core.Public.CommonUnits commonUnits)
        {
            Rank = 1;
            LabelWidth = 60;
            TextStyle = style;
            DrawBorder = false;
            DrawBoundaries = false;
            PixelScalePerRank = 10;
            CommonUnits = commonUnits;
        }

        public int Rank { get; set; }
        public int PixelScalePerRank { get; set; }
        public Point2D P1 { get; set; }
        public Point2D P2 { get; set; }
        public int LabelWidth { get; set; }
        public double LabelContent { get; set; }
        public bool DrawBorder { get; set; }
        public bool DrawBoundaries { get; set; }
        public TextStyle TextStyle { get; set; }
        public Core.Public.CommonUnits CommonUnits { get; set; }
        /// <summary>
        /// Rank moves the line away from the reference points in steps; with the default 10 px per
        /// rank, Rank 2 gives a 20 px offset.
        /// </summary>
        public int OffsetToReferenceLineInPx => Rank * PixelScalePerRank;
        /// <summary>
        /// The constructor sets neither pen.
        /// </summary>
        public IStrokeStyle BoundaryPen { get; set; }
        public IStrokeStyle DimensionsPen { get; set; }
    }
}
