/*
 * Holds the inputs of an emergency spacing table: mounting heights, maintenance factor, spacing
 * criteria, table line style and text styles. The parameterless constructor sets fixed defaults.
 * The copy constructor copies from an IEmergencySpacingTableSettings after the table base has
 * copied its sizes, and it rebuilds the list and the spacing parameters as new objects.
 */
namespace Dial.PhotometrySuite.Charts.DataImpl;
using System.Collections.Generic;
using System.Linq;
using Dial.PhotometrySuite.Analytics.Public;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Gfx.Interface;

public class EmergencySpacingTableSettings : DataTableSettings, IEmergencySpacingTableSettings
{
    public EmergencySpacingTableSettings()
    {
        this.LuminaireMountingHeights = new List<double> { 1.5, 2, 2.5, 3, 3.5 };
        // The float literal widens to the double nearest 0.8f, about 0.80000001, not exactly 0.8.
        this.MaintenanceFactor = 0.8f;
        this.TableColor = new DialColorWrapper(0, 0, 0);
        this.TableWidth = 1;
        this.SpacingTableInputParams = new SpacingTableInputParams
        {
            EMinCenterLine = 1,
            EMinHalfWidth = 0.5,
            MaxDiversity = 40,
            EscapeRouteWidth = 2,
        };
        this.HeaderSubHeader = new TextStyle();
        this.TextStyleTabelle = new TextStyle();
        this.ColumnHeaderTable = new TextStyle();
    }
    public EmergencySpacingTableSettings(IEmergencySpacingTableSettings settings) : base(settings)
    {
        this.DoAutoscaleFontSizeAndLineThickness = settings.DoAutoscaleFontSizeAndLineThickness;
        // ToList gives the copy its own list, so adding heights to one object does not change the
        // other.
        this.LuminaireMountingHeights = settings.LuminaireMountingHeights.ToList();
        this.MaintenanceFactor = settings.MaintenanceFactor;
        this.TableColor = settings.TableColor;
        this.TableWidth = settings.TableWidth;
        // The parameters are rebuilt field by field into a new object, so changes to the copy's
        // parameters stay out of the source. A null source parameter object throws here.
        this.SpacingTableInputParams = new SpacingTableInputParams
        {
            EMinCenterLine = settings.SpacingTableInputParams.EMinCenterLine,
            EMinHalfWidth = settings.SpacingTableInputParams.EMinHalfWidth,
            MaxDiversity = settings.SpacingTableInputParams.MaxDiversity,
            EscapeRouteWidth = settings.SpacingTableInputParams.EscapeRouteWidth,
        };
        // The text styles and TableColor are assigned directly rather than rebuilt.
        this.HeaderSubHeader = settings.HeaderSubHeader;
        this.TextStyleTabelle = settings.TextStyleTabelle;
        this.ColumnHeaderTable = settings.ColumnHeaderTable;
    }
    public SpacingTableInputParams SpacingTableInputParams { get; set; }
    public double TableWidth { get; set; }
    public DialColorWrapper TableColor { get; set; }
    public List<double> LuminaireMountingHeights { get; set; }
    public TextStyle HeaderSubHeader { get; set; }
    public TextStyle ColumnHeaderTable { get; set; }
    public TextStyle TextStyleTabelle { get; set; }
    /// <summary>
    /// Neither constructor here sets the texts, DrawTable, HeaderMountingHeight or IsEscapeRoute,
    /// so they stay null or false until set.
    /// </summary>
    public string TextForHeader { get; set; }
    public string TextForMaintenanceFactor { get; set; }
    public string TextForEscapeRoutesCenter { get; set; }
    public bool DrawTable { get; set; }
    public double MaintenanceFactor { get; set; }
    public string HeaderMountingHeight { get; set; }
    public bool IsEscapeRoute { get; set; }
}
