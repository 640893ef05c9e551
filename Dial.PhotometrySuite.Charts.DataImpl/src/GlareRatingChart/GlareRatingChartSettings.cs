/*
 * Abstract base for glare-rating chart settings. It persists three values (TargetSize,
 * RefCoordSysZRotation and BuildingRotation), fixes the shared constants and colors, and leaves
 * the geometry members for derived classes to compute from their own observers. FromXml and ToXml
 * handle only these three values, inside their own GlareRatingChartSettings element, and each
 * derived class nests that element within its own.
 */
using System.Xml.Linq;
using SkiaSharp;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.DataInterface.GlareRatingChart;
using Dial.PhotometrySuite.Core.DataInterface;




namespace Dial.PhotometrySuite.Charts.DataImpl.GlareRatingChart
{
    public abstract class GlareRatingChartSettings
        : Settings, IGlareRatingChartSettings
    {
        #region Implementing IGlareRatingChartSettings




        public int TargetSize { get; set; }

        public double RefCoordSysZRotation { get; set; }

        public double BuildingRotation { get; set; }



        /// <summary>
        /// Derived Radius subtracts this from a critical value and then multiplies by Scale, so a
        /// critical value of 19 gives (19 - 10) * 100 = 900.
        /// </summary>
        public int ZeroPointOffset => 10;

        /// <summary>
        /// Derived LineWidth divides TargetSize by this ratio, so a TargetSize of 1000 gives a line
        /// width of 2.
        /// </summary>
        public double SizeToLineWidthRatio { get; } = 500d;

        public virtual bool HighlightAngle => true;

        public bool ShowMin => false;

        public bool ShowMax => true;

        public int Scale => 100;



        public abstract SKRectI GetViewport();



        public abstract int Width { get; }

        public abstract int Height { get; }



        public abstract int Radius { get; }



        public abstract double LineWidth { get; }

        public abstract double CircleLineWidth { get; }

        public abstract double CriticalLineWidth { get; }

        public abstract double LineWidthMax { get; }

        public abstract double CriticalLineLength { get; }



        public DialColorWrapper LineColor => DialColors.Black;

        public virtual DialColorWrapper MaxValueColor => DialColors.Black;

        public virtual DialColorWrapper MinValueColor => DialColors.GreenYellow;

        public DialColorWrapper HighlightAngleColor => DialColors.Lavender;

        public DialColorWrapper LimitCircleColor => DialColors.LightSteelBlue;

        public virtual DialColorWrapper CriticalColor => DialColors.Red;



        public abstract bool HighlightGlobalMax { get; }


        #endregion




        public virtual void FromXml(XElement xElement)
        {
            // The base values are read from a child element, not from xElement itself. If that
            // child is missing, elem is null and the next line throws; a missing value element
            // throws on the explicit cast.
            XElement elem = xElement.Element(nameof(GlareRatingChartSettings));

            TargetSize = (int) elem.Element(nameof(TargetSize));
            RefCoordSysZRotation = (double) elem.Element(nameof(RefCoordSysZRotation));
            BuildingRotation = (double) elem.Element(nameof(BuildingRotation));
            
        }

        /// <summary>
        /// Returns only the base element. Derived ToXml adds it as a child, which is where FromXml
        /// looks for it.
        /// </summary>
        public virtual XElement ToXml()
        {
            XElement elem = new XElement(nameof(GlareRatingChartSettings));

            elem.Add(new XElement(nameof(TargetSize), TargetSize));
            elem.Add(new XElement(nameof(RefCoordSysZRotation), RefCoordSysZRotation));
            elem.Add(new XElement(nameof(BuildingRotation), BuildingRotation));

            return elem;
        }


    }
}
