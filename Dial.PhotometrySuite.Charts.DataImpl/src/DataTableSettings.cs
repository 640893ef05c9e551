/*
 * Base for table charts that adds cell, header, footer and remainder sizes; both constructors are
 * protected, so only subclasses create it.
 */
namespace Dial.PhotometrySuite.Charts.DataImpl;
using Dial.PhotometrySuite.Charts.DataInterface;

public class DataTableSettings : Settings, IDataTableSettings
{
    protected DataTableSettings()
    {
    }
    protected DataTableSettings(IDataTableSettings settings) : base(settings)
    {
        this.CellWidth = settings.CellWidth;
        this.CellHeight = settings.CellHeight;
        this.HeaderHeight = settings.HeaderHeight;
        this.FooterHeight = settings.FooterHeight;
    }
    public int CellWidth { get; set; }
    public int CellHeight { get; set; }
    public int HeaderHeight { get; set; }
    public int FooterHeight { get; set; }
    /// <summary>
    /// The copy constructor takes only the first four sizes, so RemainderWidth and RemainderHeight
    /// stay 0 in a copy.
    /// </summary>
    public int RemainderWidth { get; set; }
    public int RemainderHeight { get; set; }
}
