using System.Collections.Generic;
using Dial.PhotometrySuite.Analytics.Public;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Charts.DataInterface
{
    /// <summary>
    /// Cell and band sizes of a table picture.
    /// </summary>
    public interface IDataTableSettings : ISettings
    {
        int CellWidth { get; set; }
        int CellHeight { get; set; }
        int HeaderHeight { get; set; }
        int FooterHeight { get; set; }
    }

    /// <summary>
    /// Intensities as a table; its copy constructor copies every property of the source by name.
    /// </summary>
    public interface ILightDistributionDataTableSettings : IDataTableSettings
    {
    }

    public interface IEmergencySpacingTableSettings : IDataTableSettings
    {
        SpacingTableInputParams SpacingTableInputParams { get; set; }
        double TableWidth { get; set; }
        DialColorWrapper TableColor { get; set; }
        List<double> LuminaireMountingHeights { get; set; }
        TextStyle HeaderSubHeader { get; set; }
        TextStyle ColumnHeaderTable { get; set; }
        TextStyle TextStyleTabelle { get; set; }
        double MaintenanceFactor { get; set; }
    }
}
