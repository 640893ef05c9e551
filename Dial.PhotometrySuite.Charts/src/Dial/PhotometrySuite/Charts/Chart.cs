using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.ErrorHandling;
using Dial.PhotometrySuite.ErrorHandling.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

using System;

namespace Dial.PhotometrySuite.Charts
{
    /// <summary>
    /// This is the main class which is responsible to draw the given IChart class into an SVG or PNG file.
    /// </summary>
    internal abstract class Chart : IChart
    {
        protected Chart(IMessageHandler msgHandler, ISettings settings)
        {
            this.Settings = settings;
            this.MsgHandler = msgHandler;
            this.CanvasWidth = settings.Dimensions.Width;
            this.CanvasHeight = settings.Dimensions.Height;
            // This needs CanvasWidth and CanvasHeight, so it must stay after both assignments.
            this.FrameDistance = GetFrameDistance();
        }

        #region attributes

        public AoI AoI { get; set; }
        /// <summary>
        /// A constant distance that will be scaled with the canvas size such that every chart that is drawn looks the same regardless of its size.
        /// </summary>
        public int FrameDistance { get; }
        /// <summary>
        /// Just the half of FrameDistance.
        /// </summary>
        public int HalfLineSpacing { get { return (int)(0.5 * this.FrameDistance); } }
        protected int CanvasWidth { get; }
        protected int CanvasHeight { get; }
        protected SKColor StdFontColor { get { return SKColors.Black; } }
        protected SKColor StdTransparent { get { return SKColors.Transparent; } }
        protected SKColor StdBackground { get { return (SKColor)this.Settings.FrameFillColor; } }
        protected string StdMeasureText { get { return "HHHHHH"; } }
        protected ISettings Settings { get; }
        protected IMessageHandler MsgHandler { get; }
        protected IStrokeAndFillStyle BackgroundBrush { get; private set; }

        /// <summary>
        /// Creates an rectangular frame around the canvas.
        /// The frame changes if the frame thickness is changed.
        /// </summary>
        protected void DrawFrame()
        {
            if (Settings.DrawFrame)
            {
                // The frame is stroke only with a transparent fill, so the background stays
                // visible.
                IStrokeAndFillStyle strokeAndFill = this.Gfx.StrokeAndFillStyle(Settings.FrameWidth, (SKColor)this.Settings.FrameColor, SKColors.Transparent);
                // AoI must be set before this call. Its right border corner is passed as the
                // rectangle's width and height.
                this.Canvas.Childrens.Add(this.Gfx.Rectangle(this.AoI.LeftBorderCorner.X, this.AoI.LeftBorderCorner.Y,
                                                             this.AoI.RightBorderCorner.X, this.AoI.RightBorderCorner.Y,
                                                             strokeAndFill));
            }
        }

        /// <summary>
        /// Resets the chart and prepares the children list to take in the chart components
        /// </summary>
        protected void InitializeCanvas()
        {
            var strokeAndFill = this.Gfx.StrokeAndFillStyle(1, SKColors.Transparent, (SKColor)this.Settings.FrameFillColor);
            // Canvas and viewBox share the same size, so one drawing unit is one canvas unit.
            this.Canvas = this.Gfx.Viewport(this.CanvasWidth, this.CanvasHeight, this.CanvasWidth, this.CanvasHeight, this.Settings.Unit);
            // The background rectangle starts at -1 and reaches one unit past the canvas, so no
            // unfilled edge shows at the canvas border.
            this.Canvas.Childrens.Add(this.Gfx.Rectangle(-1, -1, this.CanvasWidth + 1, this.CanvasHeight + 1, strokeAndFill));
        }

        public virtual object Create(GfxFormat gfxFormat)
        {
            // Create must run before any drawing method, because Gfx and Canvas stay null until it
            // and InitializeCanvas have run. The base version always returns null.
            this.Gfx = new GfxFactory(gfxFormat);
            this.BackgroundBrush = this.Gfx.StrokeAndFillStyle(0, SKColors.Transparent, SKColors.White); 
            return null;
        } 
        public GfxFactory Gfx { get; private set; }
        public IViewport Canvas { get; private set; }

        /// <summary>
        /// General methode to measure a text on the chart.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fontFamily"></param>
        /// <param name="fontSize"></param>
        /// <param name="fontType"></param>
        /// <param name="fontWeight"></param>
        /// <returns></returns>
        public SKSize MeasureText(string text, string fontFamily, double fontSize, FontType fontType = FontType.Regular, FontWeight fontWeight = FontWeight.Regular)
        {
            var weight = fontWeight == FontWeight.Regular ? SKFontStyleWeight.Normal : SKFontStyleWeight.Bold;
            var width = SKFontStyleWidth.Normal;
            var slant = fontType == FontType.Regular ? SKFontStyleSlant.Upright : SKFontStyleSlant.Italic;

            using SKPaint paint = new SKPaint();
            paint.TextSize = (float)fontSize;
            // Only Regular maps to Normal weight and Upright slant; every other enum value becomes
            // Bold or Italic.
            paint.Typeface = SKTypeface.FromFamilyName(fontFamily, weight, width, slant);
            SKRect bounds = new SKRect();
            var textWidth = paint.MeasureText(text, ref bounds);
            // The height is twice the glyph bounds height, which leaves room above and below the
            // text. The width is the advance width from MeasureText, not the bounds width.
            return new SKSize(textWidth, bounds.Height * 2);
        }

        private int GetFrameDistance()
        {
            int ext = this.CanvasHeight;
            if (this.CanvasWidth < this.CanvasHeight) ext = this.CanvasWidth;
            // One percent of the shorter canvas side, rounded half away from zero, so spacing
            // scales with size. Example: 850x600 gives 6; a side under 50 gives 0.
            return (int)Math.Round((double)ext / 100, MidpointRounding.AwayFromZero);
        }
        #endregion

        #region methods
        protected abstract void DrawLegend();
        protected abstract int GetLegendHeight();
        protected abstract void GetCoordinateSystem(int legendHeight);
        protected abstract void DrawCoordinateSystem();
        public abstract bool IsAvailable();
        public abstract void ValidateAndThrow();

        #endregion
    }
}
