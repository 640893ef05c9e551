using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Charts.DataInterface
{
    /// <summary>
    /// A struct for holding the path settings
    /// </summary>
    public struct PathSettings
    {
        /// <summary>
        /// The angle where the path will be drawn in a cartesian diagram
        /// </summary>
        public double Angle;

        /// <summary>
        /// The width for drawing the path
        /// </summary>
        public double Width;

        /// <summary>
        /// The colour for drawing the path
        /// </summary>
        public DialColorWrapper PathColor;

        /// <summary>
        /// The colour for possibly filling the path
        /// </summary>
        public DialColorWrapper FillColor;

        /// <summary>
        /// Only read when LineType is Dashed.
        /// </summary>
        public DashStyle DashStyle;

        public LineType LineType;

        /// <summary>
        /// Initializes a new instance of the <see cref="PathSettings" /> struct.
        /// </summary>
        /// <param name="angle">The angle where the path will be drawn in a cartesian diagram.</param>
        /// <param name="width">The width for drawing the path.</param>
        /// <param name="pathColor">Color of the path.</param>
        /// <param name="fillColor">Color of the fill.</param>
        public PathSettings(double angle, double width, DialColorWrapper pathColor, DialColorWrapper fillColor, DashStyle dashStyle = default(DashStyle), LineType lineType = LineType.Solid)
        {
            Angle = angle;
            Width = width;
            PathColor = pathColor;
            FillColor = fillColor;
            DashStyle = dashStyle;
            LineType = lineType;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Example output: "90 -> Color [Red]".
            return string.Format("{0} -> {1}", Angle, PathColor);
        }
    }

    /// <summary>
    /// A struct for holding the dash style
    /// </summary>
    public struct DashStyle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DashStyle" /> struct.
        /// </summary>
        /// <param name="solid">The length of the solid lines</param>
        /// <param name="gap">The length of the gap between two lines</param>
        public DashStyle(int solid, int gap)
        {
            // The argument order (solid, gap) differs from the assignment order here; both values
            // are stored unchanged.
            Gap = gap;
            Solid = solid;
        }

        /// <summary>
        /// The gap (length of the blank canvas between two lines)
        /// </summary>
        public int Gap { get; }

        /// <summary>
        /// The scale (length of the solid lines)
        /// </summary>
        public int Solid { get; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Solid comes first, so DashStyle(5, 3) prints "5 3".
            return string.Format("{0} {1}", Solid, Gap);
        }
    }
}
