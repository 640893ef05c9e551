/*
 * Charts create output for a graphics format, report availability and validate by throwing;
 * luminance charts also output data tables.
 */
using Dial.PhotometrySuite.Charts.DataTable.Factory;
using Dial.PhotometrySuite.Gfx.Factory;

namespace Dial.PhotometrySuite.Charts.Public
{
    public interface IChart
    {
        object Create(GfxFormat gfxFormat);
        bool IsAvailable();

        void ValidateAndThrow();
    }

    public interface ILuminanceChart : IChart
    {
        object Create(DataTableFormat dataTableFormat);
    }
}
