/*
 * Holds the inputs and captions for a UGR glare table: a reflectance table, other flux,
 * space-to-height ratio, standard, and the texts for header, columns and footer. The parameterless
 * constructor fills fixed defaults and a 700 x 800 canvas. The copy constructor first takes the
 * shared settings, including the canvas size, from the base copy and then copies the
 * table-specific values.
 */
using Dial.PhotometrySuite.Analytics.DataInterface;
using Dial.PhotometrySuite.Charts.DataInterface;
using SkiaSharp;
using System;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
    public sealed class UgrTableSettings : Settings, IUgrTableSettings
    {
        public UgrTableSettings()
        {
            OtherFlux = 0.0;
            // Five rows of three reflectance values; the copy constructor relies on this 5 x 3
            // shape.
            Reflections = new double[,]
            {
                {0.7, 0.5, 0.2},
                {0.7, 0.3, 0.2},
                {0.5, 0.5, 0.2},
                {0.5, 0.3, 0.2},
                {0.3, 0.3, 0.2},
            };
            SpaceToHeightRatio = UgrShr._250;
            UgrStandard = UgrStandard.Default;

            TextForWalls = Defaults.Walls;
            TextForCeiling = Defaults.Ceiling;
            TextForFloor = Defaults.Floor;
            TextForRoomSizeColumn = Defaults.RoomSize;
            TextForStandardTable = Defaults.StandardTable;
            TextForHeader = Defaults.GlareRating;
            TextForCorrectionSummand = Defaults.CorrectionSummand;
            TextForCrosswiseColumn = Defaults.LampCrosswiseAxis;
            TextForEndwiseColumn = Defaults.LampEndwiseAxis;
            TextForVariationOfPosition = Defaults.VariationOfPosition;

            // The two footer texts are joined into one string with a line break.
            TextForFooter = Defaults.UgrFooter1 + "\n" + Defaults.UgrFooter2;
            TextForSubHeader = String.Empty;

            // This replaces the 550 x 550 size set by the base constructor; with autoscaling off
            // by default, fonts and widths stay unscaled.
            Dimensions = new CanvasSize(700, 800);
        }

        public UgrTableSettings(IUgrTableSettings settings): base(settings)
        {
            OtherFlux = settings.OtherFlux;
            // Array.Copy walks both arrays in row-major order: a 5 x 3 source copies all 15
            // values, a smaller two-dimensional source leaves the remaining cells 0, a larger one
            // throws ArgumentException, and a source of another rank throws RankException.
            Reflections = new double[5, 3];
            Array.Copy(settings.Reflections, Reflections, settings.Reflections.Length);
            SpaceToHeightRatio = settings.SpaceToHeightRatio;
            UgrStandard = settings.UgrStandard;

            TextForWalls = settings.TextForWalls;
            TextForCeiling = settings.TextForCeiling;
            TextForFloor = settings.TextForFloor;
            TextForRoomSizeColumn = settings.TextForRoomSizeColumn;
            TextForStandardTable = settings.TextForStandardTable;
            TextForHeader = settings.TextForHeader;
            TextForCorrectionSummand = settings.TextForCorrectionSummand;
            TextForCrosswiseColumn = settings.TextForCrosswiseColumn;
            TextForEndwiseColumn = settings.TextForEndwiseColumn;
            TextForVariationOfPosition = settings.TextForVariationOfPosition;            

            TextForFooter = settings.TextForFooter;
            TextForSubHeader = settings.TextForSubHeader;
        }

        public double OtherFlux { get; set; }
        public double[,] Reflections { get; set; }

        public string TextForFooter { get; set; }
        public string TextForHeader { get; set; }
        public string TextForSubHeader { get; set; }
        public string TextForStandardTable { get; set; }
        public string TextForCorrectionSummand { get; set; }
        public string TextForCeiling { get; set; }
        public string TextForWalls { get; set; }
        public string TextForFloor { get; set; }
        public string TextForRoomSizeColumn { get; set; }
        public string TextForCrosswiseColumn { get; set; }
        public string TextForEndwiseColumn { get; set; }
        public string TextForVariationOfPosition { get; set; }
        public UgrShr SpaceToHeightRatio { get; set; }
        public UgrStandard UgrStandard { get; set; }
    }
}
