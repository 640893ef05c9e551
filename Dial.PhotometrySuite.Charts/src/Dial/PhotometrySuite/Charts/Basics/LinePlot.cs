/*
 * Groups the axes of a line plot with its curves, and watches the samples of each added curve for
 * changes. Curves are added and removed through methods that also attach and detach the
 * sample-change handler.
 */
namespace Dial.PhotometrySuite.Charts.Basics
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;

    [DebuggerDisplay("Curves ({Curves.Count})")]
    internal class LinePlot
    {
        private readonly ObservableCollection<Curve> _curves = new ObservableCollection<Curve>();

        public ObservableCollection<LinePlotSample> Points { get; } = new ObservableCollection<LinePlotSample>();

        public LinePlot(Axis majorAxis, Axis abscissa)
        {
            Abscissa = abscissa ?? throw new ArgumentNullException(nameof(abscissa));
            MajorAxis = majorAxis ?? throw new ArgumentNullException(nameof(majorAxis));
        }

        public LinePlot(Axis majorAxis, Axis minorAxis, Axis abscissa) : this(majorAxis, abscissa)
        {
            MinorAxis = minorAxis ?? throw new ArgumentNullException(nameof(minorAxis));
        }

        public Axis Abscissa { get; }
        public Axis MajorAxis { get; }
        /// <summary>
        /// Stays null when the two-axis constructor is used.
        /// </summary>
        public Axis MinorAxis { get; }

        /// <summary>
        /// Each read returns a new read-only wrapper over the same list, so it reflects later
        /// additions and removals.
        /// </summary>
        public ReadOnlyObservableCollection<Curve> Curves => new ReadOnlyObservableCollection<Curve>(_curves);

        public void RemoveCurve(Curve curve)
        {
            curve.Samples.CollectionChanged -= SamplesCollectionChanged;
            _curves.Remove(curve);
        }

        public void AddNewCurve(Curve curve)
        {
            // Adding the same curve twice adds it twice and subscribes twice; RemoveCurve undoes
            // one of each.
            curve.Samples.CollectionChanged += SamplesCollectionChanged;
            _curves.Add(curve);
        }

        private void SamplesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Matches the sender collection by reference, so when curves share one collection the
            // first of them is found.
            var curve = _curves.FirstOrDefault(c => ReferenceEquals(c.Samples, sender));
        }
    }
}
