/*
 * Draws a UGR table from the photometry data: Create computes the table from the settings'
 * reflections, spacing-to-height ratio and other flux, then lays out and draws the rows from the
 * top down. A running vertical position, _y, marks the centre of the current row and is shared by
 * the layout methods. Write puts text at _y and, unless told otherwise, moves it down one row, so
 * DrawLegend must run after DrawCoordinateSystem for the footer to land below the table. Problem
 * checks the photometry; IsAvailable sends the result as an error message, and ValidateAndThrow
 * throws it as the inner exception.
 */
using System;
using System.Globalization;
using System.Linq;
using Dial.PhotometrySuite.Analytics.Public;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.ErrorHandling.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Charts
{
    /// <summary>
    /// The CIE tabular UGR table of Analytics' UGR method: the reflection combinations of the
    /// settings as columns, viewed crosswise and endwise, one row per room size; below it the
    /// variation of the observer position, the standard table with its correction summand and
    /// the footer lines.
    /// </summary>
    internal class UgrTableChart : PhotometryChart, IUgrTableChart
    {
        private readonly IUgrTableSettings _settings;
        /// <summary>
        /// Set in Create before any layout step, because GetCoordinateSystem and
        /// DrawCoordinateSystem read its room sizes, variations and values.
        /// </summary>
        private UgrTable _table;
        private TextStyle _style;
        /// <summary>
        /// Height of one row, fixed once in GetCoordinateSystem from the count of every row the
        /// chart draws.
        /// </summary>
        private double _rowHeight;
        /// <summary>
        /// Vertical centre of the row being written; advanced by Write and by the row loops.
        /// </summary>
        private double _y;

        public UgrTableChart(IPhotometryData data, IUgrTableSettings settings)
            : base(data, settings)
        {
            _settings = settings;
        }

        public override bool IsAvailable()
        {
            var problem = Problem();
            if (problem != null)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, problem.Message));
            }

            return problem == null;
        }

        public override void ValidateAndThrow()
        {
            var problem = Problem();
            if (problem != null)
            {
                throw new UgrTableChartRenderingException(string.Empty, ExceptionAndMessageStrings.UgrTableChartRenderIssueString, problem);
            }
        }

        public override object Create(GfxFormat gfxFormat)
        {
            base.Create(gfxFormat);
            // The enum names the ratio in thousandths (_250: 0.25).
            var ratio = double.Parse(_settings.SpaceToHeightRatio.ToString().TrimStart('_'), CultureInfo.InvariantCulture) / 1000;
            _table = Analytics.Module.CreateUgrTableCalculator().GetUgrTable(Data, _settings.Reflections, ratio, _settings.OtherFlux);
            _style = new TextStyle
            {
                FontName = _settings.FontName,
                FontSize = _settings.FontSizeNormalInPt,
                FontColor = _settings.FontColor,
                Background = StdTransparent,
                FontWeight = FontWeight.Normal,
                TextAlignment = TextAlignment.Center,
                BoxOrigin = BoxOrigin.Center
            };

            // The order matters: the row height needs _table, the drawing needs the row height,
            // and the footer continues from the _y that the table leaves behind.
            InitializeCanvas();
            GetCoordinateSystem(GetLegendHeight());
            DrawCoordinateSystem();
            DrawLegend();
            DrawFrame();
            return Canvas.Transform();
        }

        /// <summary>
        /// The footer lines take rows of the table's height.
        /// </summary>
        protected override int GetLegendHeight() => 0;

        /// <summary>
        /// Header, sub header, three reflection rows, two column heads, the rooms, the variation
        /// title and rows, standard table and correction summand, and the footer lines share the
        /// canvas height.
        /// </summary>
        protected override void GetCoordinateSystem(int legendHeight)
        {
            AoI = new AoI(new Size2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth, _settings.DrawFrame);
            // This must match the rows actually written. For example, with no sub header, 19 room
            // sizes, 3 variations and 2 footer lines it counts 1+0+3+2+19+1+3+2+2 = 33 rows.
            var rows = 1 + (string.IsNullOrEmpty(_settings.TextForSubHeader) ? 0 : 1) + 3 + 2 + _table.RoomSizes.Count
                       + 1 + _table.Crosswise.Variations.Count + 2 + _settings.TextForFooter.Split('\n').Length;
            // Splits the area's height, less one frame distance at the top and one at the bottom,
            // into equal rows.
            _rowHeight = (AoI.Extension.Height - 2.0 * FrameDistance) / rows;
        }

        protected override void DrawCoordinateSystem()
        {
            var reflections = _settings.Reflections.GetLength(0);
            double left = FrameDistance, width = CanvasWidth - 2 * FrameDistance;
            // The left 24% of the width holds the room size labels; the rest is split into one
            // column per reflection combination for each of the two views. For example, with 5
            // combinations and width 1000, each column is 76 wide, and Column(0) is centred at
            // left+278.
            var columnWidth = width * 0.76 / (2 * reflections);
            double Column(int i) => left + width * 0.24 + (i + 0.5) * columnWidth;
            // With the numbers above, the crosswise titles centre at left+430 and the endwise
            // titles at left+810.
            double crosswiseCentre = (Column(0) + Column(reflections - 1)) / 2, endwiseCentre = (Column(reflections) + Column(2 * reflections - 1)) / 2;
            var line = Gfx.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
            // Draws a horizontal line at the top edge of the current row, half a row above _y.
            void Rule() => Canvas.Childrens.Add(Gfx.Line(left, _y - _rowHeight / 2, left + width, _y - _rowHeight / 2, line));

            // Starts at the centre of the first row, inside the top frame distance.
            _y = FrameDistance + _rowHeight / 2;
            Write(_settings.TextForHeader, left, TextAlignment.Left, FontWeight.Bold);
            if (!string.IsNullOrEmpty(_settings.TextForSubHeader))
            {
                Write(_settings.TextForSubHeader, left, TextAlignment.Left);
            }

            // Reflections[i, 0..2]: ceiling, walls, floor.
            Rule();
            // Top edge of the ceiling row, where the vertical divider between the two views
            // starts.
            var top = _y - _rowHeight / 2;
            var surfaces = new[] { _settings.TextForCeiling, _settings.TextForWalls, _settings.TextForFloor };
            for (var s = 0; s < 3; s++)
            {
                Write(surfaces[s], left, TextAlignment.Left, next: false);
                for (var i = 0; i < 2 * reflections; i++)
                {
                    // Index i % reflections repeats the same combinations under the endwise view;
                    // each value is shown in percent with no decimals, so 0.7 is written as 70.
                    Write((_settings.Reflections[i % reflections, s] * 100).ToString("F0", CultureInfo.InvariantCulture), Column(i), TextAlignment.Center, next: false);
                }

                // Every cell in this row is written with next: false, so the row is advanced here.
                _y += _rowHeight;
            }

            Rule();
            // The two column titles take two lines each, beside "Room size" and "X Y".
            string[] crosswiseTitle = TwoLines(_settings.TextForCrosswiseColumn), endwiseTitle = TwoLines(_settings.TextForEndwiseColumn);
            Write(_settings.TextForRoomSizeColumn, left, TextAlignment.Left, next: false);
            Write(crosswiseTitle[0], crosswiseCentre, TextAlignment.Center, next: false);
            Write(endwiseTitle[0], endwiseCentre, TextAlignment.Center);
            Write("X", left + width * 0.06, TextAlignment.Center, next: false);
            Write("Y", left + width * 0.18, TextAlignment.Center, next: false);
            Write(crosswiseTitle[1], crosswiseCentre, TextAlignment.Center, next: false);
            Write(endwiseTitle[1], endwiseCentre, TextAlignment.Center);
            for (var r = 0; r < _table.RoomSizes.Count; r++)
            {
                // A rule is drawn before the first room and each time X changes, so rooms with the
                // same X form one block.
                if (r == 0 || _table.RoomSizes[r].X != _table.RoomSizes[r - 1].X)
                {
                    Rule();
                }

                Write(_table.RoomSizes[r].X + "H", left + width * 0.06, TextAlignment.Center, next: false);
                Write(_table.RoomSizes[r].Y + "H", left + width * 0.18, TextAlignment.Center, next: false);
                for (var i = 0; i < 2 * reflections; i++)
                {
                    // The first half of the columns reads Crosswise and the second half reads
                    // Endwise, with the same column index inside each.
                    var values = i < reflections ? _table.Crosswise.Values : _table.Endwise.Values;
                    Write(Number(values[r, i % reflections]), Column(i), TextAlignment.Center, next: false);
                }

                _y += _rowHeight;
            }

            Rule();
            Write(_settings.TextForVariationOfPosition, left, TextAlignment.Left);
            for (var v = 0; v < _table.Crosswise.Variations.Count; v++)
            {
                UgrVariation crosswise = _table.Crosswise.Variations[v], endwise = _table.Endwise.Variations[v];
                Write("S = " + crosswise.Spacing.ToString("F1", CultureInfo.InvariantCulture) + "H", left, TextAlignment.Left, next: false);
                // The "+" is put only in front of Max; Min is written with its own sign.
                Write("+" + Number(crosswise.Max) + " / " + Number(crosswise.Min), crosswiseCentre, TextAlignment.Center, next: false);
                Write("+" + Number(endwise.Max) + " / " + Number(endwise.Min), endwiseCentre, TextAlignment.Center);
            }

            Rule();
            Write(_settings.TextForStandardTable, left, TextAlignment.Left, next: false);
            Write(_table.Crosswise.StandardTable, crosswiseCentre, TextAlignment.Center, next: false);
            Write(_table.Endwise.StandardTable, endwiseCentre, TextAlignment.Center);
            Write(_settings.TextForCorrectionSummand, left, TextAlignment.Left, next: false);
            Write(Number(_table.Crosswise.CorrectionSummand), crosswiseCentre, TextAlignment.Center, next: false);
            Write(Number(_table.Endwise.CorrectionSummand), endwiseCentre, TextAlignment.Center);
            Rule();
            // This is the boundary between the last crosswise column and the first endwise column;
            // with the numbers above it is at left+620.
            var middle = (Column(reflections - 1) + Column(reflections)) / 2;
            // Runs from the top of the ceiling row down to the rule under the correction summand.
            Canvas.Childrens.Add(Gfx.Line(middle, top, middle, _y - _rowHeight / 2, line));
        }

        /// <summary>
        /// The footer lines, split at their line breaks.
        /// </summary>
        protected override void DrawLegend()
        {
            // Uses the same split as the row count, so each footer line takes one of the counted
            // rows.
            foreach (var text in _settings.TextForFooter.Split('\n'))
            {
                Write(text, FrameDistance, TextAlignment.Left);
            }
        }

        /// <summary>
        /// With next: false several cells share one row; the last cell in a row keeps the default
        /// to move _y down.
        /// </summary>
        private void Write(string text, double x, TextAlignment alignment, FontWeight weight = FontWeight.Normal, bool next = true)
        {
            var style = _style;
            style.TextAlignment = alignment;
            style.FontWeight = weight;
            Canvas.Childrens.Add(Gfx.Text(text, x, _y, CanvasWidth, style));
            if (next)
            {
                _y += _rowHeight;
            }
        }

        /// <summary>
        /// The text split at the space nearest its middle.
        /// </summary>
        private static string[] TwoLines(string text)
        {
            // Positions of all spaces in the text.
            var spaces = Enumerable.Range(0, text.Length).Where(i => text[i] == ' ').ToArray();
            if (spaces.Length == 0)
            {
                return new[] { text, string.Empty };
            }

            // Picks the space closest to the middle. For "Viewed crosswise" (16 characters) the
            // only space is at 6, with distance |12-16| = 4. OrderBy is stable, so on a tie the
            // leftmost space wins.
            var at = spaces.OrderBy(i => Math.Abs(2 * i - text.Length)).First();
            // The chosen space appears in neither line.
            return new[] { text.Substring(0, at), text.Substring(at + 1) };
        }

        /// <summary>
        /// One decimal in the invariant culture, so the separator is always a point.
        /// </summary>
        private static string Number(double value) => value.ToString("F1", CultureInfo.InvariantCulture);

        /// <summary>
        /// No flux, an upward-only distribution or no luminous area leaves nothing to rate.
        /// </summary>
        private Exception Problem()
        {
            var fluxes = Data.Calculations.IntegratedFluxes;
            // Both a zero sum and a NaN sum count as no flux; this check comes before the indirect
            // and luminous-length checks.
            if (fluxes.Sum.Equals(0) || fluxes.Sum.Equals(double.NaN))
            {
                return new LuminaireFluxIsZeroException("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
            }

            if (fluxes.LdcType == LdcType.Indirect)
            {
                return new IsIndirectOnlyException(nameof(LdcType), ExceptionAndMessageStrings.LightDistributionIsIndirectOnlyString);
            }

            return Data.LeoLength > 0 ? null : new ArgumentException(ExceptionAndMessageStrings.UgrTableChartRenderIssueString, nameof(Data.LeoLength));
        }
    }
}
