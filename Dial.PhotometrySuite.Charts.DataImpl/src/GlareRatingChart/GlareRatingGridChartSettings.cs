/*
 * Lays out PointCountX by PointCountY observers as a grid of equal circles and gives each one a
 * position. Every circle uses one Radius, taken from the largest observer critical value, and the
 * spacing scales with that Radius through the two distance factors. The constructor stores its
 * inputs, derives the factors from the requested distances, then calls ArrangeObservers. FromXml
 * instead restores the factors directly and rearranges afterwards. The order matters because
 * Radius needs Observers and the point distances need both Radius and the factors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SkiaSharp;
using Dial.PhotometrySuite.Charts.DataInterface.GlareRatingChart;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Charts.DataImpl.GlareRatingChart
{
    public class GlareRatingGridChartSettings
        : GlareRatingChartSettings, IGlareRatingGridChartSettings
    {
        #region Implementing IGlareRatingChartSettings


        /// <summary>
        /// Rotates the four corners of the unrotated grid about its center by Rotation and returns
        /// their axis-aligned bounding box. The corner list is read again after Matrix4X4.Rotate,
        /// so that call is expected to update it.
        /// </summary>
        public sealed override SKRectI GetViewport()
        {
            List<Vector3D> rotRect = new List<Vector3D>
            {
                new Vector3D(0, 0, 0),
                new Vector3D(Width, 0, 0),
                new Vector3D(0, Height, 0),
                new Vector3D(Width, Height, 0)
            };
            Matrix4X4.Rotate(new Vector3D(Width / 2d, Height / 2d, 0), Vector3D.ZAxis, Rotation, rotRect);



            // The int cast truncates toward zero, so a negative coordinate such as -3.7 becomes
            // -3.
            int minX = (int)rotRect.Select(o => o.X).Min();
            int minY = (int)rotRect.Select(o => o.Y).Min();
            int maxX = (int)rotRect.Select(o => o.X).Max();
            int maxY = (int)rotRect.Select(o => o.Y).Max();

            return new SKRectI(minX, minY, maxX, maxY);
        }



        /// <summary>
        /// Counts all circle diameters plus one gap more than there are circles, leaving a margin
        /// at each end. With 3 points, Radius 100 and distance 50 this gives 600 + 200 = 800.
        /// </summary>
        public override int Width => Convert.ToInt32((PointCountX * Radius * 2) + ((PointCountX + 1) * PointDistanceX));

        public override int Height => Convert.ToInt32((PointCountY * Radius * 2) + ((PointCountY + 1) * PointDistanceY));



        /// <summary>
        /// Max throws on an empty Observers list, so Width, Height, the distances and the viewport
        /// all need at least one observer. A largest critical value of 22 gives (22 - 10) * 100 =
        /// 1200.
        /// </summary>
        public override int Radius => Convert.ToInt32((Observers.Max(observer => observer.CriticalValue) - ZeroPointOffset) * Scale);


        public override bool HighlightAngle => true;

        public override bool HighlightGlobalMax => true;

        #endregion

        #region IGlareRatingDataImplSettings


        public IList<IGlareRatingObserverData> Observers { get; }

        public int PointCountX { get; set; }
        public int PointCountY { get; set; }

        public bool AdjustOnX { get; set; }
        public bool AdjustOnY { get; set; }

        public double Rotation { get; set; }

        /// <summary>
        /// With Radius 1200 and a factor of 1.5 this gives 1800. Convert.ToInt32 rounds halves to
        /// even, and a non-finite factor makes it throw.
        /// </summary>
        public int PointDistanceX => Convert.ToInt32(Radius * _distanceFactorX);
        public int PointDistanceY => Convert.ToInt32(Radius * _distanceFactorY);


        #endregion


        private double _distanceFactorX;
        private double _distanceFactorY;

        /// <summary>
        /// Fills the grid row by row. The first center sits one distance plus one radius from the
        /// edge, and each later center is one diameter plus one distance further on. Every point is
        /// then rotated about the grid center. If there are fewer observers than grid cells, the
        /// loop stops early; observers beyond the cell count keep their existing Position.
        /// </summary>
        private void ArrangeObservers()
        {
            int startX = PointDistanceX + Radius;
            int startY = PointDistanceY + Radius;

            int gapX = (Radius * 2) + PointDistanceX;
            int gapY = (Radius * 2) + PointDistanceY;



            using (IEnumerator<IGlareRatingObserverData> itObserver = Observers.GetEnumerator())
            {
                Vector3D center = new Vector3D(Width / 2d, Height / 2d, 0);

                for (int row = 0; row < PointCountY; row++)
                {
                    for (int col = 0; col < PointCountX; col++)
                    {
                        if (!itObserver.MoveNext())
                            return;


                        IGlareRatingObserverData observer = itObserver.Current;


                        Vector3D pos = new Vector3D(startX + 
                (col * gapX), startY + 
                (row * gapY), 0);
                        Matrix4X4.Rotate(center, Vector3D.ZAxis, Rotation, ref pos );

                        // Truncates the rotated coordinates toward zero.
                        observer.Position =new Point2D((int)pos.X, (int)pos.Y);
                    }
                }
            }
        }



        /// <summary>
        /// Used by CreateFromXml. The distance factors stay zero until FromXml sets them.
        /// </summary>
        public GlareRatingGridChartSettings()
        {
            Observers = new List<IGlareRatingObserverData>();
        }

        public GlareRatingGridChartSettings(IList<IGlareRatingObserverData> observers, int pointCountX, int pointCountY, double pointDistanceX, double pointDistanceY,
            bool adjustOnX, bool adjustOnY, double rotationRad, int targetSize, double refCoordSysZRotation, double buildingRotation)
        {
            Observers = observers;
            PointCountX = pointCountX;
            PointCountY = pointCountY;
            AdjustOnX = adjustOnX;
            AdjustOnY = adjustOnY;
            Rotation = rotationRad;
            TargetSize = targetSize;
            RefCoordSysZRotation = refCoordSysZRotation;
            BuildingRotation = buildingRotation;

            // Must run before ArrangeObservers, because PointDistanceX and PointDistanceY read the
            // factors.
            CalculateDistanceFactor(pointDistanceX, pointDistanceY);
            ArrangeObservers();
        }

        /// <summary>
        /// Keeps only the ratio of the requested distances: the smaller direction gets factor 1 and
        /// the larger gets max / min. For X = 2 and Y = 3, X gets 1 and Y gets 1.5; for X = 3 and Y
        /// = 2 the two are swapped. If the smaller distance is zero, the factor becomes infinite or
        /// NaN, and PointDistance later throws in Convert.ToInt32.
        /// </summary>
        private void CalculateDistanceFactor(double pointDistanceX, double pointDistanceY)
        {
            double min = Math.Min(pointDistanceX, pointDistanceY);
            double max = Math.Max(pointDistanceX, pointDistanceY);

            double factorMinToMax = 1 / (min/max);

            _distanceFactorX = 1;
            _distanceFactorY = factorMinToMax;
            if (pointDistanceX > pointDistanceY)
            {
                var temp = _distanceFactorY;
                _distanceFactorY = _distanceFactorX;
                _distanceFactorX = temp;
            }

        }

        public override double LineWidth => TargetSize / SizeToLineWidthRatio;

        public override double CircleLineWidth => LineWidth;

        public override double CriticalLineWidth => LineWidth;

        public override double LineWidthMax => LineWidth;

        /// <summary>
        /// Half of the horizontal gap between neighbouring circles.
        /// </summary>
        public override double CriticalLineLength => PointDistanceX / 2d;


        /// <summary>
        /// The file's root element must be named GlareRatingGridChartSettings.
        /// </summary>
        public static IGlareRatingGridChartSettings CreateFromXml(string filename)
        {
            XDocument doc = XDocument.Load(filename);

            var settings = new GlareRatingGridChartSettings();
            settings.FromXml(doc.Element(nameof(GlareRatingGridChartSettings)));

            return settings;
        }



        /// <summary>
        /// Reads in the order ToXml writes. The observer list is replaced rather than merged, and
        /// the factors are taken as stored without recalculation.
        /// </summary>
        public override void FromXml(XElement elem)
        {
            base.FromXml(elem);



            // Observers
            Observers.Clear();
            // Matches the element name that observer ToXml writes.
            foreach (XElement xObserver in elem.Elements("ObserverData"))
            {
                Observers.Add(GlareRatingObserverData.CreateFromXml(xObserver));
            }


            PointCountX = (int) elem.Element(nameof(PointCountX));
            PointCountY = (int) elem.Element(nameof(PointCountY));

            _distanceFactorX = (double)elem.Element("DistanceFactorX");
            _distanceFactorY = (double)elem.Element("DistanceFactorY");

            AdjustOnX = (bool) elem.Element(nameof(AdjustOnX));
            AdjustOnY = (bool) elem.Element(nameof(AdjustOnY));
            Rotation = (double) elem.Element(nameof(Rotation));



            // Recomputes every observer position, so the positions read from the file are
            // overwritten.
            ArrangeObservers();
        }

        public override XElement ToXml()
        {
            XElement elem = new XElement(nameof(GlareRatingGridChartSettings));
            elem.Add(base.ToXml());

            // Observers
            foreach (IGlareRatingObserverData observer in Observers)
            {
                elem.Add(observer.ToXml());
            }


            elem.Add(new XElement(nameof(PointCountX), PointCountX));
            elem.Add(new XElement(nameof(PointCountY), PointCountY));

            // Writes the factors rather than the original distances, so a reload reproduces the
            // same spacing.
            elem.Add(new XElement("DistanceFactorX", _distanceFactorX));
            elem.Add(new XElement("DistanceFactorY", _distanceFactorY));

            elem.Add(new XElement(nameof(AdjustOnX), AdjustOnX));
            elem.Add(new XElement(nameof(AdjustOnY), AdjustOnY));
            elem.Add(new XElement(nameof(Rotation), Rotation));


            return elem;
        }
    }
}
