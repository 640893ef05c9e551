using System;
using Dial.PhotometrySuite.Analytics.DataInterface;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
    /// <summary>
    /// Settings class for the Ugr table drawing
    /// </summary>
    public sealed class UgrTableSettings : Settings, IUgrTableSettings
    {
        /// <summary>
        /// Settings class for the Ugr table drawing
        /// </summary>
        public UgrTableSettings()
        {
            // Default glare-rating options: no other flux, no space-to-height ratio, and the EN
            // 12464 standard.
            OtherFlux = 0;
            // Five rows of three reflectance factors. The copy constructor allocates exactly 5 by
            // 3, so a table of any other shape does not keep its layout when copied.
            Reflections = new[,]
            {
                { 0.7, 0.5, 0.2 },
                { 0.7, 0.3, 0.2 },
                { 0.5, 0.5, 0.2 },
                { 0.5, 0.3, 0.2 },
                { 0.3, 0.3, 0.2 }
            };
            SpaceToHeightRatio = UgrShr.None;
            UgrStandard = UgrStandard.EN12464; 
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
            TextForFooter = Defaults.UgrFooterLuminousFlux;
            TextForSubHeader = string.Empty;
            // A 700 by 800 canvas. Font sizes and line widths scale with it while the autoscale
            // flag below is set.
            Dimensions = new CanvasSize(700, 800);
            DoAutoscaleFontSizeAndLineThickness = true;
            DrawFrame = false;
            
            // Default has to exist before the styles below are built, because each of them starts
            // as a copy of Default or of a style derived from it.
            var fontSize = 10;
            Default = new TextStyle
            {
                Background             = new LandenoColorWrapper(LandenoColors.Transparent),
                FontColor              = new LandenoColorWrapper(LandenoColors.Black),
                FontSize               = fontSize,
                FontWeight             = FontWeight.Normal,
                FontName               = Defaults.FontName,
                TextAlignment          = TextAlignment.Center,
                VerticalTextAlignment = VerticalTextAlignment.Center,
                DrawCellFrame       = DrawCellFrame.None,
                FrameColor          = LandenoColors.Black,
                FrameThickness = 1,
                Digits                 = new Digits()
            };
            // All & ~Bottom frames the top, left and right of each cell but leaves the bottom edge
            // open.
            ReflectionRowHeader = new TextStyle(Default)
            {
                TextAlignment = TextAlignment.Left,
                DrawCellFrame = DrawCellFrame.All & ~DrawCellFrame.Bottom
            };
            ReflectionValues = new TextStyle(Default)
            {
                DrawCellFrame = DrawCellFrame.All & ~DrawCellFrame.Bottom
            };
            TableHeader = new TextStyle(Default)
            {
                FontWeight = FontWeight.Bold,
                TextAlignment = TextAlignment.Left,
            };
            TableFooter = new TextStyle(Default)
            {
                TextAlignment = TextAlignment.Left,
            };
            // These inherit from their sources. VariationOfObserverPosition is left aligned like
            // TableFooter. UgrValuesColumnHeader has the same open-bottom frame as
            // ReflectionValues.
            VariationOfObserverPosition = new TextStyle(TableFooter);
            UgrValuesColumnHeader = new TextStyle(ReflectionValues);
            UgrValuesRowHeader = new TextStyle(Default);
            StandardTableAndCorrectionSummand = new TextStyle(Default);
        }

        /// <summary>
        /// Settings class for the Ugr table drawing
        /// </summary>
        public UgrTableSettings(IUgrTableSettings settings) : base(settings)
        {
            OtherFlux = settings.OtherFlux;
            // Array.Copy treats both arrays as flat row-major sequences of Length elements. A
            // source with more than 15 elements throws ArgumentException. A shorter one leaves the
            // trailing cells at 0. A differently shaped one is refilled row by row into 5 by 3.
            Reflections = new double[5, 3];
            Array.Copy(settings.Reflections, Reflections, settings.Reflections.Length);
    
           // Default is rebuilt from fixed values instead of being taken from the source, so a
           // customised Default style is not carried into the new instance.
           var  fontSize = 10;
            Default = new TextStyle
            {
                Background             = new LandenoColorWrapper(LandenoColors.Transparent),
                FontColor              = new LandenoColorWrapper(LandenoColors.Black),
                FontSize               = fontSize,
                FontWeight             = FontWeight.Normal,
                FontName               = Defaults.FontName,
                TextAlignment          = TextAlignment.Center,
                VerticalTextAlignment = VerticalTextAlignment.Center,
                DrawCellFrame       = DrawCellFrame.None,
                FrameColor          = LandenoColors.Black,
                FrameThickness = 1,
                Digits                 = new Digits()
            };
            
            // Everything else is assigned directly from the source settings.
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
           
            VariationOfObserverPosition= settings.VariationOfObserverPosition;
            UgrValuesColumnHeader=settings.UgrValuesColumnHeader;
            UgrValuesRowHeader=settings.UgrValuesRowHeader;
            StandardTableAndCorrectionSummand=settings.StandardTableAndCorrectionSummand;
            
            ReflectionRowHeader = settings.ReflectionRowHeader;
            ReflectionValues = settings.ReflectionValues;
            TableHeader = settings.TableHeader;
            TableFooter = settings.TableFooter;
            Dimensions = settings.Dimensions;
            DoAutoscaleFontSizeAndLineThickness = settings.DoAutoscaleFontSizeAndLineThickness;
            DrawFrame = settings.DrawFrame;
        }

        /// <summary>
        /// OtherFlux value
        /// </summary>
        public double OtherFlux { get; set; }

        /// <summary>
        /// Luminaire reflection values
        /// </summary>
        public double[,] Reflections { get; set; }

        /// <summary>
        /// Footer text
        /// </summary>
        public string TextForFooter { get; set; }

        /// <summary>
        /// Header text
        /// </summary>
        public string TextForHeader { get; set; }

        /// <summary>
        /// Subheader text
        /// </summary>
        public string TextForSubHeader { get; set; }

        /// <summary>
        /// Description of the standard table
        /// </summary>
        public string TextForStandardTable { get; set; }

        /// <summary>
        /// Description of the correction summand
        /// </summary>
        public string TextForCorrectionSummand { get; set; }

        /// <summary>
        /// Description of the different Reflection values column
        /// </summary>
        public string TextForCeiling { get; set; }

        /// <summary>
        /// Description of the different Reflection values column
        /// </summary>
        public string TextForWalls { get; set; }

        /// <summary>
        /// Description of the different Reflection values column
        /// </summary>
        public string TextForFloor { get; set; }

        /// <summary>
        /// Description of the different Reflection values column
        /// </summary>
        public string TextForRoomSizeColumn { get; set; }

        /// <summary>
        /// Description of the different Reflection values column
        /// </summary>
        public string TextForCrosswiseColumn { get; set; }
        
        /// <summary>
        /// Description of the different Reflection values column
        /// </summary>
        public string TextForEndwiseColumn { get; set; }

        /// <summary>
        /// Description of the different Reflection values column
        /// </summary>
        public string TextForVariationOfPosition { get; set; }
        /// <summary>
        /// Space to height ratio for the UGR calculation
        /// </summary>
        public UgrShr SpaceToHeightRatio { get; set; }
        /// <summary>
        /// Standard which calculates the UGR table
        /// </summary>
        public UgrStandard UgrStandard { get; set; }

        /// <summary>
        /// TextStyle of the top row header containing the RoomSize,Luminaire axis,"Reflection" string
        /// </summary>
        public TextStyle TableHeader { get; set; }

        /// <summary>
        /// TextStyle of the first column containing the reflection values
        /// </summary>
        public TextStyle ReflectionRowHeader { get; set; }

        /// <summary>
        /// TextStyle of the second BIG row containing the reflection values
        /// </summary>
        public TextStyle ReflectionValues { get; set; }

        /// <summary>
        /// TextStyle of the Default row and column containing the Ugr values
        /// </summary>
        public TextStyle Default { get; set; }

        /// <summary>
        /// TextStyle of the header containing the Ugr Values Numbers (1,2,3,...next to the scale and next of the blended Ugr Values Values)
        /// </summary>
        public TextStyle UgrValuesColumnHeader { get; set; }

        /// <summary>
        /// TextStyle of the first column containing the UgrValues Numbers for the Standard Iso and Din table
        /// </summary>
        public TextStyle UgrValuesRowHeader { get; set; }

        /// <summary>
        /// TextStyle of the third row containing the corresponding Ugr values
        /// </summary>
        public TextStyle TableFooter { get; set; }

        /// <summary>
        /// TextStyle of the "Variation of Position" text style
        /// </summary>
        public TextStyle VariationOfObserverPosition { get; set; }

        /// <summary>
        ///   TextStyle of the "Variation of Position" text style
        /// </summary>
        public TextStyle StandardTableAndCorrectionSummand { get; set; }
    }
}
