/*
 * Holds the options for a room view drawing: which view, units, captions, which elements to draw,
 * and pen widths and colours for rooms, luminaires, dimensions, workplane and arrangement border.
 * Every pen width and colour defaults to the base CoordSysWidth and FrameColor as they stand when
 * this constructor runs, and both fills default to transparent. ScaleFactorPerRank is derived once
 * from the canvas width.
 */
using Dial.PhotometrySuite.Charts.DataInterface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
    #region Using...

    using Dial.PhotometrySuite.Core.DataInterface;

    #endregion

    public sealed class ViewSettings : Settings, IViewSettings
    {
        public ViewSettings()
        {
            // By default a top view in SI units is shown with the workplane and mounting points
            // drawn; dimensions, indices, label and arrangement borders, axis text and boundaries
            // are off.
            View = ViewType.Topview;

            VerticalAxisText = Defaults.VerticalAxisForViewSettings;
            HorizontalAxisText = Defaults.HorizontalAxisForViewSettings;

            HeaderText = Defaults.Topview;

            SystemOfUnits = SystemOfUnits.Si;

            DrawWorkplane = true;
            DrawRoomDimensions = false;
            DrawMountingPoints = true;
            DrawSpacingDimensions = false;
            DrawBorderForLabels = false;
            DrawAxisDescription = false;
            DrawLuminaireIndices = false;
            DrawBoundariesForDimensions = false;
            DrawBorderForArrangement = false;

            DefaultDimensionLabelWidth = 60;

            // These are copied values, so reassigning CoordSysWidth or FrameColor later, or
            // autoscaling the base, does not update these pens.
            RoomPenWidth = CoordSysWidth;
            RoomPenColor = FrameColor;

            RoomBrushColor = SKColors.Transparent;

            LuminairePenWidth = CoordSysWidth;
            LuminairePenColor = FrameColor;

            DimensionPenWidth = CoordSysWidth;
            DimensionPenColor = FrameColor;

            WorkplanePenWidth = CoordSysWidth;
            WorkplanePenColor = FrameColor;

            MountingPointColor = FrameColor;

            ArrangementBorderPenColor = FrameColor;
            ArrangementBorderPenWidth = CoordSysWidth;
            ArrangementBrushColor = SKColors.Transparent;

            BoundaryPenWidth = CoordSysWidth;

            VerticalAlignment = VerticalAlignment.Top;
            HorizontalAlignment = HorizontalAlignment.Left;
            // Computed from the base 550-wide canvas: 550 * 0.03 = 16.5, which the int cast
            // truncates to 16; later Dimensions changes do not update it.
            ScaleFactorPerRank = (int)(Dimensions.Width * 0.03); 
        }

        public ViewType View { get; set; }

        public SystemOfUnits SystemOfUnits { get; set; }

        public string HeaderText { get; set; }
        public string VerticalAxisText { get; set; }
        public string HorizontalAxisText { get; set; }

        public bool DrawRoomDimensions { get; set; }
        public bool DrawSpacingDimensions { get; set; }
        public bool DrawBorderForArrangement { get; set; }
        public bool DrawAxisDescription { get; set; }
        public int DefaultDimensionLabelWidth { get; set; }
        public bool DrawBorderForLabels { get; set; }
        public bool DrawBoundariesForDimensions { get; set; }
        public bool DrawMountingPoints { get; set; }
        public bool DrawLuminaireIndices { get; set; }
        public bool DrawWorkplane { get; set; }

        public DialColorWrapper MountingPointColor { get; set; }

        public DialColorWrapper RoomBrushColor { get; set; }
        public double RoomPenWidth { get; set; }
        public DialColorWrapper RoomPenColor { get; set; }

        public double LuminairePenWidth { get; set; }
        public DialColorWrapper LuminairePenColor { get; set; }

        public double DimensionPenWidth { get; set; }
        public double BoundaryPenWidth { get; set; }
        public DialColorWrapper DimensionPenColor { get; set; }

        public double WorkplanePenWidth { get; set; }
        public DialColorWrapper WorkplanePenColor { get; set; }

        public double ArrangementBorderPenWidth { get; set; }
        public DialColorWrapper ArrangementBorderPenColor { get; set; }
        public DialColorWrapper ArrangementBrushColor { get; set; }

        public int ScaleFactorPerRank { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }
    }
}
