/*
 * Settings for a chart of one observer, drawn on a canvas sized from that observer's Radius.
 * Radius comes from the observer's CriticalValue. Width, Height and the critical line length are
 * fixed multiples of Radius plus the circle line width, and the viewport is the whole canvas from
 * the origin. The public constructor sets everything directly, while CreateFromXml uses the
 * private constructor and FromXml. The XML nests the base element, then ObserverData, then
 * TargetSize.
 */
using System;
using System.Xml.Linq;
using Dial.PhotometrySuite.Charts.DataInterface.GlareRatingChart;
using Dial.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl.GlareRatingChart
{
    public class GlareRatingPointChartSettings
        : GlareRatingChartSettings, IGlareRatingPointChartSettings
    {
        #region Implementing IGlareRatingChartSettings


        public sealed override SKRectI GetViewport()
        {
            return new SKRectI(0, 0, Width, Height);
        }



        #endregion

        public GlareRatingPointChartSettings(IGlareRatingObserverData observer, int targetSize,
            double refCoordSysZRotation, double buildingRotation)
        {
            Observer = observer;
            TargetSize = targetSize;
            RefCoordSysZRotation = refCoordSysZRotation;
            BuildingRotation = buildingRotation;
        }

        private GlareRatingPointChartSettings()
        {
            // Only used for serialization
        }

        #region IGlareRatingDataPointSettings

        public IGlareRatingObserverData Observer { get; set; }

        public Point2D Center => new Point2D(Width / 2, Height / 2);


        #endregion


        /// <summary>
        /// With Radius 900 and TargetSize 1000, LineWidth is 2 and CircleLineWidth is 3. Width is
        /// then (int)(2790 + 6) = 2796 and Height is (int)(2340 + 6) = 2346.
        /// </summary>
        public override int Width => (int) (Radius * 3.1 + 2 * CircleLineWidth);

        public override int Height => (int) (Radius * 2.6 + 2 * CircleLineWidth);


        /// <summary>
        /// Needs Observer to be set. Every size member depends on this value.
        /// </summary>
        public override int Radius => Convert.ToInt32((Observer.CriticalValue - ZeroPointOffset) * Scale);


        public override double LineWidth => TargetSize / SizeToLineWidthRatio;

        public override double CircleLineWidth => LineWidth * 1.5;

        public override bool HighlightGlobalMax => false;

        public override double CriticalLineWidth => LineWidth * 2d;

        public override double LineWidthMax => LineWidth * 2d;

        /// <summary>
        /// Uses 90 percent of the horizontal space on each side of the circle. With the numbers
        /// above this is (2796 - 1800) / 2 * 0.9 = 448.2.
        /// </summary>
        public override double CriticalLineLength => (Width - 2d * Radius) / 2d * 0.9;


        public static IGlareRatingPointChartSettings CreateFromXml(string filename)
        {
            XDocument doc = XDocument.Load(filename);

            var settings = new GlareRatingPointChartSettings();
            settings.FromXml(doc.Element(nameof(GlareRatingPointChartSettings)));

            return settings;
        }

        /// <summary>
        /// TargetSize is read twice: once by the base from its nested element, and then from the
        /// top-level element, which wins. ToXml writes both copies, so they agree after a round
        /// trip.
        /// </summary>
        public override void FromXml(XElement elem)
        {
            base.FromXml(elem);

            Observer = GlareRatingObserverData.CreateFromXml(elem.Element("ObserverData"));

            TargetSize = (int) elem.Element(nameof(TargetSize));
        }

        public override XElement ToXml()
        {
            XElement elem = new XElement(nameof(GlareRatingPointChartSettings));
            elem.Add(base.ToXml());
            elem.Add(Observer.ToXml());
            elem.Add(new XElement(nameof(TargetSize), TargetSize));
            return elem;
        }
    }
}
