/*
 * Holds one observer's glare-rating result, its critical and minimum values, its chart position
 * and a validity flag, and round-trips them through an ObserverData element. CreateFromXml builds
 * an empty instance and fills it through the private FromXml. ToXml writes the same child names
 * that FromXml reads. The calculation result is stored as a Directions list, a GlareRatingValues
 * list and MaxValueIndex, and is rebuilt into a new GlareRatingCalcResult.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Dial.PhotometrySuite.Charts.DataInterface.GlareRatingChart;
using Dial.PhotometrySuite.Gfx.Interface;


namespace Dial.PhotometrySuite.Charts.DataImpl.GlareRatingChart
{
    public class GlareRatingObserverData
        : IGlareRatingObserverData
    {
        #region Implementing IGlareRatingObserverData


        public IGlareRatingCalcResult GlareRatingCalcResult { get; set; }

        public double CriticalValue { get; set; }

        public double MinValue { get; set; }

        public Point2D Position { get; set; }

        public bool IsValid { get; set; }

        #endregion




        public static IGlareRatingObserverData CreateFromXml(XElement elem)
        {
            var data = new GlareRatingObserverData();
            data.FromXml(elem);
            return data;
        }



        /// <summary>
        /// A missing value child throws on its cast. A missing Position or GlareRatingCalcResult
        /// element reaches its helper as null and throws there.
        /// </summary>
        private void FromXml(XElement elem)
        {
            GlareRatingCalcResult = GlareRatingCalcResultFromXml(elem.Element(nameof(GlareRatingCalcResult)));
            CriticalValue = (double) elem.Element(nameof(CriticalValue));
            MinValue = (double) elem.Element(nameof(MinValue));

            Position = PointFromXml(elem.Element(nameof(Position)));

            IsValid = (bool) elem.Element(nameof(IsValid));
        }

        public XElement ToXml()
        {
            // This literal must match the "ObserverData" name that the grid and point settings
            // look up when loading.
            var elem = new XElement("ObserverData");

            elem.Add(GlareRatingCalcResultToXml(GlareRatingCalcResult));
            elem.Add(new XElement("CriticalValue", CriticalValue));
            elem.Add(new XElement("MinValue", MinValue));
            elem.Add(PointToXml(nameof(Position), Position));
            elem.Add(new XElement("IsValid", IsValid));
            return elem;
        }



        private static XElement PointToXml(string name, Point2D point)
        {
            var elem = new XElement(name);
            elem.Add(new XElement("X", point.X));
            elem.Add(new XElement("Y", point.Y));
            return elem;
        }

        private static Point2D PointFromXml(XElement elem)
        {
            // Coordinates are stored as integers, matching the int fields of Point2D.
            return new Point2D((int)elem.Element("X"), (int)elem.Element("Y"));
        }



        /// <summary>
        /// Each list keeps its own order. A null result throws when its Directions are read.
        /// </summary>
        private static XElement GlareRatingCalcResultToXml(IGlareRatingCalcResult glareRatingCalcResult)
        {
            XElement elem = new XElement(nameof(GlareRatingCalcResult));

            var dirElem = new XElement("Directions");
            foreach (var direction in glareRatingCalcResult.Directions)
            {
                dirElem.Add(new XElement("Direction", direction));
            }

            var grvElem = new XElement("GlareRatingValues");
            foreach (var grValue in glareRatingCalcResult.GlareRatingValues)
            {
                grvElem.Add(new XElement("GlareRatingValue", grValue));
            }


            elem.Add(dirElem);
            elem.Add(grvElem);

            // Written as is; nothing checks it against the list lengths.
            elem.Add(new XElement("MaxValueIndex",  glareRatingCalcResult.MaxValueIndex));

            return elem;
        }

        /// <summary>
        /// Both lists are rebuilt in document order, so each index still pairs a direction with its
        /// value.
        /// </summary>
        private IGlareRatingCalcResult GlareRatingCalcResultFromXml(XElement elem)
        {
            List<double> directions = new List<double>();
            List<double> grValues = new List<double>();

            XElement dirElem = elem.Element("Directions");
            XElement grvElem = elem.Element("GlareRatingValues");

            foreach (var d in dirElem.Elements("Direction"))
            {
                directions.Add((double) d);
            }

            foreach (var v in grvElem.Elements("GlareRatingValue"))
            {
                grValues.Add((double) v);
            }

            int maxValueIndex = (int) elem.Element("MaxValueIndex");

            // The constructor takes the values before the directions, the reverse of the order in
            // which they are written.
            return new GlareRatingCalcResult(grValues, directions, maxValueIndex);
        }
    }
}
