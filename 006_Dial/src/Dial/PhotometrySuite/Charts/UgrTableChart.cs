using System;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Gfx.Factory;

namespace Dial.PhotometrySuite.Charts
{
    /// <summary>
    /// The CIE tabular UGR table. Placeholder so that the library builds: its drawing is written
    /// next, on Analytics' UGR table method.
    /// </summary>
    internal class UgrTableChart : PhotometryChart, IUgrTableChart
    {
        public UgrTableChart(IPhotometryData data, IUgrTableSettings settings)
            : base(data, settings)
        {
        }

        public override bool IsAvailable() => false;

        public override void ValidateAndThrow() => throw new NotImplementedException();

        public override object Create(GfxFormat gfxFormat) => throw new NotImplementedException();

        protected override void DrawLegend() => throw new NotImplementedException();

        protected override int GetLegendHeight() => throw new NotImplementedException();

        protected override void GetCoordinateSystem(int legendHeight) => throw new NotImplementedException();

        protected override void DrawCoordinateSystem() => throw new NotImplementedException();
    }
}
