/*
 * Holds the options every chart shares (frame, coordinate system, fonts, legend, unit, layer order
 * and canvas size) and can scale fonts and line widths to the canvas. Setting Dimensions always
 * stores the size and, while autoscaling is on, recomputes the three font sizes, FrameWidth and
 * CoordSysWidth from the smaller canvas side. Switching autoscaling on recomputes them for the
 * current size, and while it is on the font size setters are ignored. Derived settings classes
 * build their own defaults from the values these constructors leave.
 */
using Dial.PhotometrySuite.Charts.DataInterface;
using SkiaSharp;
using System;
using System.Collections.Generic;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
    public class Settings : ISettings
    {
        private bool _doAutoScale;
        private CanvasSize _canvasSize;


        private double _fontSizeNormalInPt;
        private double _fontSizeSmallInPt;
        private double _fontSizeHugeInPt;

        private const int DefaultCanvasHeight = 550;
        private const double DefaultHugeFontSize = 15.0;
        private const double DefaultNormalFontSize = 13.0;
        private const double DefaultSmallFontSize = 12.0;
        private const double DefaultCoordSysWidth = 0.8;
        private const double DefaultFrameWidth = 1.0;

        protected Settings()
        {
            DrawFrame = true;
            FrameWidth = DefaultFrameWidth;
            FrameColor = SKColors.Black.WithAlpha(196);
            FrameFillColor = SKColors.White;
            IgnoreFrameDistance = false;
            CoordSysWidth = DefaultCoordSysWidth;
            CoordSysColor = SKColors.DarkGray.WithAlpha(127);
            FontName = Defaults.FontName;
            FontColor = SKColors.Black;
            FontSizeHugeInPt = DefaultHugeFontSize;
            FontSizeNormalInPt = DefaultNormalFontSize;
            FontSizeSmallInPt = DefaultSmallFontSize;
            DoAutoscaleFontSizeAndLineThickness = false;
            ShowLegend = true;
            Unit = RenderingUnit.Millimeter;
            // The default five-entry layer list; the copy constructor requires exactly five
            // entries but does not check which types they are or whether any repeat.
            Layerorder = new List<LayerType>
            {
                LayerType.Frame,
                LayerType.CoordSys,
                LayerType.Sample,
                LayerType.Values,
                LayerType.Legend
            };
            Dimensions = new CanvasSize(DefaultCanvasHeight, DefaultCanvasHeight);
        }

        /// <summary>
        /// Copy order matters: font sizes are copied while _doAutoScale is still false so they are
        /// kept, Dimensions then stores the size without scaling, and only the final DoAutoscale
        /// assignment recalculates, replacing the copied fonts, FrameWidth and CoordSysWidth when
        /// the source had autoscaling on.
        /// </summary>
        protected Settings(ISettings settings)
        {
            DrawFrame = settings.DrawFrame;
            FrameWidth = settings.FrameWidth;
            FrameColor = settings.FrameColor;
            FrameFillColor = settings.FrameFillColor;
            IgnoreFrameDistance = settings.IgnoreFrameDistance;
            CoordSysWidth = settings.CoordSysWidth;
            CoordSysColor = settings.CoordSysColor;
            FontName = settings.FontName;
            FontColor = settings.FontColor;
            FontSizeHugeInPt = settings.FontSizeHugeInPt;
            FontSizeNormalInPt = settings.FontSizeNormalInPt;
            FontSizeSmallInPt = settings.FontSizeSmallInPt;
            ShowLegend = settings.ShowLegend;
            Unit = settings.Unit;
            Dimensions = settings.Dimensions;
            DoAutoscaleFontSizeAndLineThickness = settings.DoAutoscaleFontSizeAndLineThickness;

            // This check runs only after the other values are assigned; a null or wrongly sized
            // list throws ArgumentException, and the half-filled object is never returned.
            if (settings.Layerorder == null || settings.Layerorder.Count != 5)
            {
                throw new ArgumentException("Layerorder must contain 5 layer!");
            }

            Layerorder = new List<LayerType>();
            foreach (LayerType type in settings.Layerorder)
            {
                Layerorder.Add(type);
            }
        }

        public bool DrawFrame { get; set; }

        public double FrameWidth { get; set; }
        public DialColorWrapper FrameColor { get ; set; }
        public DialColorWrapper FrameFillColor { get; set; }

        public double CoordSysWidth { get; set; }
        public DialColorWrapper CoordSysColor { get; set; }

        public string FontName { get; set; }
        public DialColorWrapper FontColor { get; set; }


        public double FontSizeNormalInPt
        {
            get => _fontSizeNormalInPt;
            // The value is silently discarded while autoscaling is on; the small and huge setters
            // behave the same way.
            set
            {
                if (!_doAutoScale)
                {
                    _fontSizeNormalInPt = value;
                }
            }
        }

        public double FontSizeSmallInPt
        {
            get => _fontSizeSmallInPt;
            set
            {
                if (!_doAutoScale)
                {
                    _fontSizeSmallInPt = value;
                }
            }
        }

        public double FontSizeHugeInPt
        {
            get => _fontSizeHugeInPt;
            set
            {
                if (!_doAutoScale)
                {
                    _fontSizeHugeInPt = value;
                }
            }
        }
        public RenderingUnit Unit { get; set; }
        public bool ShowLegend { get; set; }
        public bool IgnoreFrameDistance { get; set; }

        public IList<LayerType> Layerorder { get; set; }

        public CanvasSize Dimensions
        {
            get => _canvasSize;
            set => RecalculateFontSizesAndLineThickness(value);
        }

        public bool DoAutoscaleFontSizeAndLineThickness
        {
            get => _doAutoScale;

            set
            {
                _doAutoScale = value;
                RecalculateFontSizesAndLineThickness(_canvasSize);
            }
        }

        /// <summary>
        /// Worked example: a 700 x 800 canvas gives a smaller side of 700 and a factor of 700 / 550
        /// ≈ 1.273, so fonts become about 19.1, 16.5 and 15.3 pt and widths about 1.27 and 1.02; a
        /// zero side makes them all 0.
        /// </summary>
        private void RecalculateFontSizesAndLineThickness(CanvasSize size)
        {
            // The size is stored even when autoscaling is off, so Dimensions always reads back the
            // last value set.
            _canvasSize = size;
            if (!_doAutoScale)
            {
                return;
            }

            double smallerSide = size.Height;

            if (size.Width < size.Height)
            {
                smallerSide = size.Width;
            }

            double scaleFactor = smallerSide / DefaultCanvasHeight;

            // The fields are written directly because the property setters would drop the value
            // while autoscaling is on.
            _fontSizeHugeInPt = DefaultHugeFontSize * scaleFactor;
            _fontSizeNormalInPt = DefaultNormalFontSize * scaleFactor;
            _fontSizeSmallInPt = DefaultSmallFontSize * scaleFactor;

            // These go through plain properties, so a width assigned later stays until the next
            // Dimensions or DoAutoscale assignment made with autoscaling on.
            FrameWidth = DefaultFrameWidth * scaleFactor;
            CoordSysWidth = DefaultCoordSysWidth * scaleFactor;
        }
    }
}
