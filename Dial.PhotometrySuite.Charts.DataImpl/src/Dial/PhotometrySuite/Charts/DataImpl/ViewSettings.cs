using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
    /// <summary>
    /// Settings class for the View drawing
    /// </summary>
    public sealed class ViewSettings : Settings, IViewSettings
    {
        /// <summary>
        /// Settings class for the View drawing
        /// </summary>
        public ViewSettings()
        {
            // Top view is the default, and the header text matches it.
            View = ViewType.Topview;
            VerticalAxisText = Defaults.VerticalAxisForViewSettings;
            HorizontalAxisText = Defaults.HorizontalAxisForViewSettings;
            HeaderText = Defaults.Topview;

            SystemOfUnits = SystemOfUnits.SI;
            DrawWorkplane = true;
            DrawRoomDimensions = false;
            DrawMountingPoints = true;
            DrawSpacingDimensions = false;
            DrawBorderForLabels = false;
            DrawAxisDescription = false;
            DrawLuminaireIndices = false;
            DrawBoundariesForDimensions = false;
            DrawBorderForArrangement = false;

            // Pen widths and colours start from the base CoordSysWidth and FrameColor. The widths
            // are read once here, so changing CoordSysWidth later does not change them.
            RoomPenWidth = CoordSysWidth;
            RoomPenColor = FrameColor;
            // A transparent fill means the room is drawn as an outline only. The same applies to
            // the arrangement fill below.
            RoomBrushColor = LandenoColors.Transparent;
            LuminairePenWidth = CoordSysWidth;
            LuminairePenColor = FrameColor;
            DimensionPenWidth = CoordSysWidth;
            DimensionPenColor = FrameColor;
            WorkplanePenWidth = CoordSysWidth;
            WorkplanePenColor = FrameColor;
            MountingPointColor = FrameColor;
            ArrangementBorderPenColor = FrameColor;
            ArrangementBorderPenWidth = CoordSysWidth;
            ArrangementBrushColor = LandenoColors.Transparent;
            BoundaryPenWidth = CoordSysWidth;

            VerticalAlignment = VerticalAlignment.Center;
            HorizontalAlignment = HorizontalAlignment.Center;
            // 3 % of the canvas width, truncated toward zero. For example, a width of 700 gives
            // 21. This relies on the base constructor having already set Dimensions, which C#
            // guarantees because base constructors run first.
            ScaleFactorPerRank = (int)(Dimensions.Width * 0.03);

            // A plain TextStyle, not derived from any chart's Default style.
            LabelTextStyle = new TextStyle();
        }

        /// <summary>
        /// Describes which view should be drawn
        /// </summary>
        public ViewType View { get; set; }

        /// <summary>
        /// Is the image drawn in metric- or imperial units
        /// </summary>
        public SystemOfUnits SystemOfUnits { get; set; }

        /// <summary>
        /// The overall header text for the drawing
        /// </summary>
        public string HeaderText { get; set; }

        /// <summary>
        /// Vertical axis string description
        /// </summary>
        public string VerticalAxisText { get; set; }

        /// <summary>
        /// Horizontal axis string description
        /// </summary>
        public string HorizontalAxisText { get; set; }

        /// <summary>
        /// Flag determining whether the dimensions of the room will be drawn
        /// </summary>
        public bool DrawRoomDimensions { get; set; }

        /// <summary>
        /// Flag determining whether the dimensions between adjacent luminaires should be drawn
        /// </summary>
        public bool DrawSpacingDimensions { get; set; }

        /// <summary>
        /// Flag determining whether the borders of the luminaire arrangement should be drawn
        /// </summary>
        public bool DrawBorderForArrangement { get; set; }

        /// <summary>
        /// Flag determining whether the descriptors of the coordinate system should be drawn
        /// </summary>
        public bool DrawAxisDescription { get; set; }

        /// <summary>
        /// default width for dimension labels
        /// </summary>
        public int DefaultDimensionLabelWidth { get; set; }

        /// <summary>
        /// Draws border for dimension labels
        /// </summary>
        public bool DrawBorderForLabels { get; set; }

        /// <summary>
        /// Draws border for boundaries
        /// </summary>
        public bool DrawBoundariesForDimensions { get; set; }

        /// <summary>
        /// Flag determining whether mounting points should be drawn
        /// </summary>
        public bool DrawMountingPoints { get; set; }

        /// <summary>
        /// Flag determining whether luminaire indices should be drawn
        /// </summary>
        public bool DrawLuminaireIndices { get; set; }

        /// <summary>
        /// Flag determining whether the workplane should be drawn
        /// </summary>
        public bool DrawWorkplane { get; set; }

        /// <summary>
        /// Color of the mounting points
        /// </summary>
        public LandenoColorWrapper MountingPointColor { get; set; }

        public LandenoColorWrapper RoomBrushColor { get; set; }

        public double RoomPenWidth { get; set; }

        public LandenoColorWrapper RoomPenColor { get; set; }

        public double LuminairePenWidth { get; set; }

        public LandenoColorWrapper LuminairePenColor { get; set; }

        public double DimensionPenWidth { get; set; }

        public double BoundaryPenWidth { get; set; }

        public LandenoColorWrapper DimensionPenColor { get; set; }

        public double WorkplanePenWidth { get; set; }

        public LandenoColorWrapper WorkplanePenColor { get; set; }

        public double ArrangementBorderPenWidth { get; set; }

        public LandenoColorWrapper ArrangementBorderPenColor { get; set; }

        public LandenoColorWrapper ArrangementBrushColor { get; set; }

        public int ScaleFactorPerRank { get; set; }

        /// <summary>
        /// VAlign of the whole image
        /// </summary>
        public VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// HAlign of the whole image
        /// </summary>
        public HorizontalAlignment HorizontalAlignment { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public byte[] SensorImage { get; set; }

        public TextStyle LabelTextStyle { get; set; }
    }
}
