using Dial.PhotometrySuite.Core;
using Dial.PhotometrySuite.Core.BaseFormat;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Export.Public;
using Dial.PhotometrySuite.ErrorHandling.Public;
using Dial.PhotometrySuite.Export.Base;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Dial.PhotometrySuite.Export.IESNA;

/// <summary>
/// Writes an LM-63-2002 file from the first light emitting object and the first equipment entry
/// only. ReferenceSystem.Street writes the planes and rows of a copy rotated by 90°.
/// </summary>
internal class IesExport(ReferenceSystem refSystem = ReferenceSystem.Common) : Base.Export, IIesExport
{
    private readonly ReferenceSystem _refSystem = refSystem;
    private readonly CultureInfo _culture = CultureInfo.InvariantCulture;

    protected override void WriteData()
    {
        var rowCounter = RowCounter;
        var luminaire = Data.ReadModel;
        var leo = luminaire.Leos[0];
        // Called before the header is built, since the luminous opening is read from
        // LightEmittingObjectShape.
        leo.DetermineShape();

        // LM-63 requires this identifier as the first line.
        WriteRow(ref rowCounter, "IESNA:LM-63-2002", "Header", true);

        // Write manufacturer specific keywords
        WriteRow(ref rowCounter, "[TEST] " + luminaire.Metadata.ReportNumber, null, true); // Measurement report number
        WriteRow(ref rowCounter, "[TESTLAB] " + luminaire.Metadata.Laboratory, null, true); // Accredited laboratory name
        // An empty value falls back to the current date in the current culture's short format.
        string dateOperator = string.IsNullOrEmpty(luminaire.Metadata.DateAndOperator) ? DateTime.Now.ToShortDateString() : luminaire.Metadata.DateAndOperator; // Operator and date
        WriteRow(ref rowCounter, "[ISSUEDATE] " + dateOperator, null, true);
        if (luminaire.Metadata.NearfieldDistances is not null)
        {
            WriteRow(ref rowCounter, $"[NEARFIELD]{luminaire.Metadata.NearfieldDistances}", null, true);
        }

        WriteRow(ref rowCounter, "[MANUFAC] " + luminaire.Manufacturer, null, true); // Manufacturer name
        string productNumber = luminaire.ProductNumber; // Product number
        if (!string.IsNullOrEmpty(productNumber))
        {
            WriteRow(ref rowCounter, "[LUMCAT] " + productNumber, null, true);
        }
        string productName = luminaire.ProductName; // Product name
        if (!string.IsNullOrEmpty(productName))
        {
            WriteRow(ref rowCounter, "[LUMINAIRE] " + productName, null, true);
        }
        string lampProductNumber = ""; // Product number of the lamp, separated by spaces
        if (!string.IsNullOrEmpty(lampProductNumber))
        {
            WriteRow(ref rowCounter, "[LAMPCAT] " + lampProductNumber, null, true);
        }
        var lampDescription = GetDescriptionForLamp(luminaire);
        if (!string.IsNullOrEmpty(lampDescription))
        {
            WriteRow(ref rowCounter, "[LAMP] " + lampDescription, null, true);
        }
        var ballastDescription = GetDescriptionForBallast(luminaire);
        if (!string.IsNullOrEmpty(ballastDescription))
        {
            WriteRow(ref rowCounter, "[BALLAST] " + ballastDescription, null, true);
        }

        var ballastProductNumber = GetArticleNumberForBallast(luminaire);
        if (!string.IsNullOrEmpty(ballastProductNumber))
        {
            WriteRow(ref rowCounter, "[BALLASTCAT] " + ballastProductNumber, null, true);
        }

        string maintenanceFactorTable = ""; // The index to a maintenance factor table
        if (!string.IsNullOrEmpty(maintenanceFactorTable))
        {
            WriteRow(ref rowCounter, "[MAINTCAT] " + maintenanceFactorTable, null, true);
        }

        string distributionCode = ""; // Shall describe the file photometric coverage. Example: 90_DEGREE_CUTOFF, 180TO180DEGREE…
        if (!string.IsNullOrEmpty(distributionCode))
        {
            WriteRow(ref rowCounter, "[DISTRIBUTION] " + distributionCode, null, true);
        }

        string intensity = ""; // Flash intensity. Probably is zero or maximum intensity. Correlates to Defined Flash Area...
        if (!string.IsNullOrEmpty(intensity))
        {
            WriteRow(ref rowCounter, "[FLASHAREA] " + intensity, null, true);
        }

        string flashIndex = ""; // Spectral quality index (0 = poo, 100 avg, 128 = max)
        if (!string.IsNullOrEmpty(flashIndex))
        {
            WriteRow(ref rowCounter, "[COLORCONSTANT] " + flashIndex, null, true);
        }

        string vanePositions = ""; // Spatial relationship of lamp with respect to vertical angles
        if (!string.IsNullOrEmpty(vanePositions))
        {
            WriteRow(ref rowCounter, "[LAMPPOSITION] " + vanePositions, null, true);
        }

        // Write standard keywords
        WriteRow(ref rowCounter, "TILT=NONE", null, true);

        // planeCount and missingGAngles are filled through ref by the next two calls and must be
        // final before the photometry header is built, since it writes both counts.
        var added360 = false;
        var planeCount = 0; // Total number of matrix columns
        var missingGAngles = new double[0]; // The missing g-angles between the last one and 180° if present as an array.
        // If Photometry Type is StreetLuminaire, the C-Planes are shifted by 90°: planes, their count and rows come from the rotated copy.
        // Otherwise from a plain copy, so that the nadir mean below leaves the caller's data as it was.
        var ldc = _refSystem == ReferenceSystem.Street ? DoRotationBy90Degrees(leo) : Core.Module.CreateLightDistribution(leo.Photometry.LightDistribution);
        var cPlanes = GetCPlanes(ldc, ref planeCount, ref added360);
        var gAngles = GetGAngles(leo, ref missingGAngles);
        var photometryHeader = GetPhotometryHeader(luminaire, missingGAngles, planeCount);

        WriteRow(ref rowCounter, photometryHeader, null, true);
        WriteRow(ref rowCounter, gAngles, null, true);
        WriteRow(ref rowCounter, cPlanes, null, true);

        // Write intensity values, one line per C-Plane
        // if last g-angle is not zero, no problems occur
        EqualizeNadirValues(ldc);
        // 360° must be taken into account for symmetrical photometries, i.e. when 180° was added
        if (added360)
        {
            WriteRowsIfAdded360(planeCount, ref rowCounter, leo, missingGAngles, ldc);
        }
        else
        {
            WriteRows(planeCount, ref rowCounter, leo, missingGAngles, ldc);
        }
    }

    /// <summary>
    /// Averages the G=0° intensity over all C-planes and writes that mean back into every plane of
    /// the copy to be written, so every plane reports the same value for the one nadir direction.
    /// Example: three planes with 100, 110 and 120 cd at 0° all become 110. Returns early when the
    /// first G-angle is not zero.
    /// </summary>
    private void EqualizeNadirValues(ILightDistribution ldc)
    {
        if (!ldc.GAngles[0].IsZero())
        {
            return;
        }

        var intensities = ldc.IValues;
        var planes = ldc.CAngles.Length; // Anzahl der C-Ebenen (Zeilen, standardmäßig 360°/5°C = 72)
        var verticals = ldc.GAngles.Length; // Anzahl der verti. Winkel (Spalten, standardmäßig 180°/2,5°C = 72)

        // Summieren der Intensitäten bei 0°V über die einzelnen C-Pläne
        var total = 0.0;
        for (var i = 0; i < planes; i++)
        {
            // Intensities are stored one plane after another, so index i*verticals is the first
            // G-angle of plane i.
            total += intensities[i * verticals];
        }

        // Mittelwert bilden
        var mean = total / planes;

        //  Neusetzen der Intensitäeten bei 0°V über die einzelnen C-Pläne
        for (var i = 0; i < planes; i++)
        {
            intensities[i * verticals] = mean;
        }
    }

    private void WriteRows(int planeCount, ref int rowCounter, ILightEmittingObjectImmutable leo, double[] missingGAngles, ILightDistribution values)
    {
        for (var i = 0; i < planeCount; i++)
        {
            WriteRow(ref rowCounter, GetIntensityValues(leo, missingGAngles, i, values), null, true);
        }
    }

    /// <summary>
    /// planeCount includes the appended 360° plane, which has no measured row. The real planes are
    /// written first, and then the C0 row is repeated as the 360° row, so the row count matches the
    /// header count. Example: 0..355° in 5° steps gives 72 rows plus a repeat of the 0° row, 73 in
    /// all.
    /// </summary>
    private void WriteRowsIfAdded360(int planeCount, ref int rowCounter, ILightEmittingObjectImmutable leo, double[] missingGAngles, ILightDistribution values)
    {
        planeCount--; // 360° oder 180° suchen
        WriteRows(planeCount, ref rowCounter, leo, missingGAngles, values); // Alle Zeilen bis 180° oder 360° - 5°

        // Write the first row (C0°) again as C360°, so that the file will be not corrupt shone by Relux app.
        WriteRow(ref rowCounter, GetIntensityValues(leo, missingGAngles, 0, values), null, true);
    }

    /// <summary>
    /// Throws when there is no light distribution. Returns a copy rotated by 90°, whose planes and
    /// rows are written in place of the regular ones.
    /// </summary>
    private ILightDistribution DoRotationBy90Degrees(ILightEmittingObjectImmutable leo)
    {
        if (leo.Photometry.LightDistribution is null)
        {
            throw new ArgumentNullException(nameof(leo.Photometry.LightDistribution));
        }

        var ldtRotated = Core.Module.CreateLightDistribution(leo.Photometry.LightDistribution); // Clone
        ((IChangeableLightDistribution)ldtRotated).RotateZAxisBy(Std.C90Degree);
        return ldtRotated;
    }

    /// <summary>
    /// In LM-63 the sixth and seventh fields of the first line are photometric type and units type.
    /// Here 1 and 2 select Type C and meters, which matches the mm-to-m conversion of the opening
    /// dimensions. The second line holds ballast factor, a reserved field and input watts.
    /// </summary>
    private string GetPhotometryHeader(ILuminaireImmutable luminaire, double[] missingGAngles, int planeCount)
    {
        if (luminaire is null)
        {
            throw new ArgumentNullException(nameof(luminaire));
        }

        if (!luminaire.Leos.Any())
        {
            throw new ArgumentOutOfRangeException(nameof(luminaire.Leos));
        }

        if (!luminaire.Equipments.Any())
        {
            throw new ArgumentOutOfRangeException(nameof(luminaire.Equipments));
        }

        var leo = luminaire.Leos[0];
        var equipment = luminaire.Equipments[0];
        // Count is taken as its magnitude, so a negative count still gives a positive lamp number
        // and flux per lamp.
        var numberOfLamps = Math.Abs(equipment.Count);
        // LM-63 uses -1 lumens per lamp to mark absolute photometry. Example: 2 lamps with 3000 lm
        // give "1500.00".
        var luminousFluxPerLamp = leo.IsAbsolutePhotometry ? "-1" : string.Format(CultureInfo.InvariantCulture, "{0:F2}", equipment.LuminousFlux / numberOfLamps);
        var multiplierForCandelaValues = leo.Photometry.ConversionFactor;
        // Counts the padded angles too. This must equal the number of values per intensity row,
        // which GetIntensityValues fills up with zeros. Example: 0..150° in 5° steps is 31 angles,
        // plus 6 padded, so 37.
        var verticalAngles = leo.Photometry.GAngles.Length + missingGAngles.Length; // Total number of vertical angles
        var horizontalAngles = planeCount; // Total number of horizontal angles

        //Light emitting type
        var lightEmittingType = "1"; //Always 1/Point source with multiple subsources by default, 2 = area light source

        var photometricType = 2; // Eulumdat based on Symmetry
        var luminousOpeningAsGeometric = GetStringForLuminousOpening(leo);
        var downwardFluxFraction = 1.0;
        var measurementReportNumber = "1";
        var connectedLoad = equipment.ConnectedLoad;

        return string.Format(_culture,
                        "{0} {1} {2:f3} {3} {4} {5} {6} {7}\n{8:f2} {9} {10:f2}",
                        Math.Abs(numberOfLamps),
                        luminousFluxPerLamp,
                        multiplierForCandelaValues,
                        verticalAngles,
                        horizontalAngles,
                        lightEmittingType,
                        photometricType,
                        luminousOpeningAsGeometric,
                        downwardFluxFraction,
                        measurementReportNumber,
                        connectedLoad
                        );
    }

    private string GetDescriptionForLamp(ILuminaireImmutable luminaire)
    {
        if (luminaire is null)
        {
            throw new ArgumentNullException(nameof(luminaire));
        }

        if (!luminaire.Equipments.Any())
        {
            throw new ArgumentOutOfRangeException(nameof(luminaire.Equipments));
        }

        return luminaire.Equipments[0].LampName;
    }

    private string GetDescriptionForBallast(ILuminaireImmutable luminaire)
    {
        if (luminaire is null)
        {
            throw new ArgumentNullException(nameof(luminaire));
        }

        if (!luminaire.Equipments.Any())
        {
            throw new ArgumentOutOfRangeException(nameof(luminaire.Equipments));
        }

        return luminaire.Equipments[0].BallastDesignation;
    }

    private string GetArticleNumberForBallast(ILuminaireImmutable luminaire)
    {
        if (luminaire is null)
        {
            throw new ArgumentNullException(nameof(luminaire));
        }

        if (!luminaire.Equipments.Any())
        {
            throw new ArgumentOutOfRangeException(nameof(luminaire.Equipments));
        }

        return luminaire.Equipments[0].BallastArticleNumber;
    }

    /// <summary>
    /// Returns width, length and height in meters as the last three header fields. The sign pattern
    /// depends on the shape. An unset shape (0) is written as a point, "0 0 0". An unknown shape
    /// sends an error message and returns an empty string.
    /// </summary>
    private string GetStringForLuminousOpening(ILightEmittingObjectImmutable leo)
    {
        if (leo is null)
        {
            throw new ArgumentNullException(nameof(leo));
        }

        // 1. Shape
        var leoShape = leo.LightEmittingObjectShape;
        if (leoShape == 0)
        {
            leoShape = LightEmittingObjectShape.Point;
        }

        // 2 .Geometric values
        double[] heights = new double[4] { leo.HeightC0, leo.HeightC90, leo.HeightC180, leo.HeightC270 };
        //  convert mm to m
        double doubleWidth = leo.Width / 1000;
        double doubleLength = leo.Length / 1000;
        // Height is the largest of the four C-plane heights. Example: 40, 50, 45 and 50 mm give
        // 0.050 m.
        double doubleHeight = heights.Max() / 1000;

        // Set only when exactly one of length and width is positive. It stays 0 when both are
        // positive or both are zero. Example: length 600 mm and width 0 give 0.6.
        double doubleSquare = 0;
        if (doubleLength.IsPositive() && doubleWidth.IsZero())
        {
            doubleSquare = doubleLength;
        }
        if (doubleLength.IsZero() && doubleWidth.IsPositive())
        {
            doubleSquare = doubleWidth;
        }
        // swap
        var tempLength = doubleLength;
        doubleLength = doubleWidth;
        doubleWidth = tempLength;

        // 3. Geometric values by shape
        switch (leoShape)
        {
            case LightEmittingObjectShape.Point:
                return string.Format(_culture, "{0} {1} {2}", 0, 0, 0);
            case LightEmittingObjectShape.Square:
                return string.Format(_culture, "{0:f3} {1:f3} {2}", doubleWidth, doubleLength, 0);
            case LightEmittingObjectShape.Cuboid:
                return string.Format(_culture, "{0:f3} {1:f3} {2:f3}", doubleWidth, doubleLength, doubleHeight);
            case LightEmittingObjectShape.MinusXMinusZSquare:
                return string.Format(_culture, "{0:f3} {1:f3} {2}", -doubleSquare, -doubleSquare, 0);
            case LightEmittingObjectShape.MinusXMinusZLengthWhd:
                return string.Format(_culture, "{0:f3} {1:f3} {2}", -doubleWidth, -doubleLength, 0);
            case LightEmittingObjectShape.MinusXMinusZWhd:
                return string.Format(_culture, "{0:f3} {1:f3} {2:f3}", -doubleSquare, -doubleSquare, doubleHeight);
            case LightEmittingObjectShape.MinusXMinusZWhdLength:
                return string.Format(_culture, "{0:f3} {1:f3} {2:f3}", -doubleWidth, -doubleLength, doubleHeight);
            case LightEmittingObjectShape.MinusXMinusZyXyZ:
                return string.Format(_culture, "{0:f3} {1:f3} {2:f3}", -doubleSquare, -doubleSquare, -doubleSquare);
            case LightEmittingObjectShape.MinusXMinusZYXYZLenghtWhd:
                return string.Format(_culture, "{0:f3} {1:f3} {2:f3}", -doubleWidth, -doubleLength, -doubleHeight);
            case LightEmittingObjectShape.MinusXYZSquare:
                return string.Format(_culture, "{0:f3} {1:f3} {2:f3}", -doubleSquare, doubleLength, -doubleSquare);
            case LightEmittingObjectShape.MinusXYZLengthwhd:
                return string.Format(_culture, "{0:f3} {1:f3} {2:f3}", -doubleWidth, doubleLength, -doubleHeight);
            case LightEmittingObjectShape.XMinusZSquare:
                return string.Format(_culture, "{0:f3} {1:f3} {2:f3}", doubleWidth, -doubleSquare, -doubleSquare);
            case LightEmittingObjectShape.XMinusZLengthwhd:
                return string.Format(_culture, "{0:f3} {1:f3} {2:f3}", doubleWidth, -doubleLength, -doubleHeight);
            case LightEmittingObjectShape.XYMinuszSquare:
                return string.Format(_culture, "{0:f3} {1} {2:f3}", -doubleSquare, 0, -doubleSquare);
            case LightEmittingObjectShape.XYMinusZWidthWhd:
                return string.Format(_culture, "{0:f3} {1} {2:f3}", -doubleWidth, 0, -doubleHeight);
            default:
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(ErrorHandling.Public.MessageType.Error, new ParsingError(RowCounter, string.Empty, "Geometrische Abmessungen des Lichtaustritts sind fehlerhaft!")));
                return string.Empty;
        }
    }

    /// <summary>
    /// planeCount is incremented, not set, so callers pass it in as 0. Rotational symmetry writes
    /// only plane 0. Quadrantal symmetry keeps planes up to 90°, and horizontal symmetry keeps
    /// planes up to 180°. Otherwise all planes are written, plus 360° when the last plane is not
    /// exactly 360.
    /// </summary>
    private string GetCPlanes(ILightDistribution ldc, ref int planeCount, ref bool added360)
    {
        if (ldc is null)
        {
            throw new ArgumentNullException(nameof(ldc));
        }

        var bldr = new StringBuilder();
        switch (ldc.LdtSymmetry)
        {
            case LdtSymmetry.Rotational:
                planeCount += 1;
                return string.Format(_culture, "{0}", 0);
            case LdtSymmetry.QuadrantalPlanes:
                foreach (var cPlane in ldc.CAngles.Where(cPlane => cPlane <= 90))
                {
                    planeCount += 1;
                    bldr.AppendFormat(_culture, "{0} ", cPlane);
                }
                return bldr.ToString().Trim();
            case LdtSymmetry.HorizontalPlanes:
                foreach (var cPlane in ldc.CAngles.Where(cPlane => cPlane <= 180))
                {
                    planeCount += 1;
                    bldr.AppendFormat(_culture, "{0} ", cPlane);
                }
                return bldr.ToString().Trim();
            default:
                foreach (var cPlane in ldc.CAngles)
                {
                    planeCount += 1;
                    bldr.AppendFormat(_culture, "{0} ", cPlane);
                }

                // Relux needs 360-C-Plane as extra C-Plane to swallow, so we add an additional one that could be cropped to an export csv.
                if (!ldc.CAngles.Last().Equals(360))
                {
                    planeCount += 1;
                    bldr.AppendFormat(_culture, "{0} ", 360);
                    added360 = true;
                }

                return bldr.ToString();
        }
    }

    /// <summary>
    /// Pads the G-angle line toward 180° only when the last angle is above 90°. Otherwise
    /// addedAngles keeps the caller's empty array.
    /// </summary>
    private string GetGAngles(ILightDistribution ldc, ref double[] addedAngles)
    {
        if (ldc is null)
        {
            throw new ArgumentNullException(nameof(ldc));
        }

        var bldr = new StringBuilder();
        foreach (var gAngle in ldc.GAngles)
        {
            bldr.AppendFormat(_culture, "{0} ", gAngle);
        }

        var lastgAngle = ldc.GAngles.Last();
        if (lastgAngle > Std.G90Degree)
        {
            var missing = GetMissingVerticalAngles(ldc, lastgAngle);
            foreach (var gAngle in missing)
            {
                bldr.AppendFormat(_culture, "{0} ", gAngle);
            }

            addedAngles = missing;
        }

        return bldr.ToString().Trim();
    }

    /// <summary>
    /// Step width is GIncrement, or the gap between the last two G-angles when the increment is
    /// zero; that fallback needs at least two angles. Count is truncated. Example: last 150°, step
    /// 5° gives 155..180°. Last 160°, step 7° gives 167° and 174°, so 180° is not reached.
    /// </summary>
    private double[] GetMissingVerticalAngles(ILightDistribution ldc, double lastgAngle)
    {
        var diff = ldc.GIncrement;
        if (diff.Equals(0))
        {
            diff = ldc.GAngles[ldc.GAngles.Length - 1] - ldc.GAngles[ldc.GAngles.Length - 2];
        }

        var count = (int)((Std.C180Degree - lastgAngle) / diff);

        var result = new double[count];
        for (var i = 1; i <= count; i++)
        {
            result[i - 1] = lastgAngle + (i * diff);
        }

        return result;
    }

    /// <summary>
    /// offset selects the C-plane. Reads GAngles.Length values starting at offset*GAngles.Length,
    /// then appends one 0 per padded G-angle so every row has as many values as the header
    /// announces.
    /// </summary>
    private string GetIntensityValues(ILightEmittingObjectImmutable leo, double[] missingGAngles, int offset, ILightDistribution values)
    {
        if (leo is null)
        {
            throw new ArgumentNullException(nameof(leo));
        }

        if (offset < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(offset));
        }

        var bldr = new StringBuilder();

        var iValues = values.IValues;
        // Divided by ConversionFactor, the same value written as the candela multiplier in the
        // header.
        var totalFlux = leo.TotalFlux / leo.Photometry.ConversionFactor;
        for (var i = 0; i < leo.GAngles.Length; i++)
        {
            bldr.AppendFormat(_culture, "{0:F3} ", iValues[leo.GAngles.Length * offset + i].ToAbsoluteCandela(totalFlux));
        }

        // write 0 for missing g-angles
        for (var i = 0; i < missingGAngles.Length; i++)
        {
            bldr.AppendFormat(_culture, "{0:F3} ", 0);
        }

        return bldr.ToString().Trim();
    }
}
