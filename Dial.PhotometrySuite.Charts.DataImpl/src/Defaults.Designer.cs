namespace Dial.PhotometrySuite.Charts.DataImpl;

/// <summary>
///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
/// </summary>
// Diese Klasse wurde von der StronglyTypedResourceBuilder
// automatisch generiert. Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei
// und führen Sie dann ResGen mit der Eingabe /str erneut aus, oder erstellen Sie Ihr VS-Projekt neu.
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
public class Defaults {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Defaults() {
    }
    
    /// <summary>
    ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dial.PhotometrySuite.Charts.DataImpl.Defaults", typeof(Defaults).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }
    
    /// <summary>
    ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
    ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            resourceCulture = value;
        }
    }
    
    public static string AtLeastOneBeamAngle180OrAbove {
        get {
            return ResourceManager.GetString("AtLeastOneBeamAngle180OrAbove", resourceCulture);
        }
    }
    
    public static string BeamAngle {
        get {
            return ResourceManager.GetString("BeamAngle", resourceCulture);
        }
    }
    
    public static string CartesianLdcChartRenderIssue {
        get {
            return ResourceManager.GetString("CartesianLdcChartRenderIssue", resourceCulture);
        }
    }
    
    public static string Ceiling {
        get {
            return ResourceManager.GetString("Ceiling", resourceCulture);
        }
    }
    
    public static string ConeChartRenderIssue {
        get {
            return ResourceManager.GetString("ConeChartRenderIssue", resourceCulture);
        }
    }
    
    public static string ConeDiameter {
        get {
            return ResourceManager.GetString("ConeDiameter", resourceCulture);
        }
    }
    
    public static string CorrectionSummand {
        get {
            return ResourceManager.GetString("CorrectionSummand", resourceCulture);
        }
    }
    
    public static string Distance {
        get {
            return ResourceManager.GetString("Distance", resourceCulture);
        }
    }
    
    public static string EmergencySpacingEscapeRoutesCenter {
        get {
            return ResourceManager.GetString("EmergencySpacingEscapeRoutesCenter", resourceCulture);
        }
    }
    
    public static string EmergencySpacingMaintenanceFactor {
        get {
            return ResourceManager.GetString("EmergencySpacingMaintenanceFactor", resourceCulture);
        }
    }
    
    public static string EmergencySpacingTableAntiPanicField {
        get {
            return ResourceManager.GetString("EmergencySpacingTableAntiPanicField", resourceCulture);
        }
    }
    
    public static string EmergencySpacingTableEscapeRoute {
        get {
            return ResourceManager.GetString("EmergencySpacingTableEscapeRoute", resourceCulture);
        }
    }
    
    public static string EmergencySpacingTableHeader {
        get {
            return ResourceManager.GetString("EmergencySpacingTableHeader", resourceCulture);
        }
    }
    
    public static string FidelityIndex {
        get {
            return ResourceManager.GetString("FidelityIndex", resourceCulture);
        }
    }
    
    public static string Floor {
        get {
            return ResourceManager.GetString("Floor", resourceCulture);
        }
    }
    
    public static string FontName {
        get {
            return ResourceManager.GetString("FontName", resourceCulture);
        }
    }
    
    public static string FourStepSdcm {
        get {
            return ResourceManager.GetString("FourStepSdcm", resourceCulture);
        }
    }
    
    public static string GamutIndex {
        get {
            return ResourceManager.GetString("GamutIndex", resourceCulture);
        }
    }
    
    public static string GlareRating {
        get {
            return ResourceManager.GetString("GlareRating", resourceCulture);
        }
    }
    
    public static string HorizontalAxisForColourVectorChart {
        get {
            return ResourceManager.GetString("HorizontalAxisForColourVectorChart", resourceCulture);
        }
    }
    
    public static string HorizontalAxisForIsoluxChart {
        get {
            return ResourceManager.GetString("HorizontalAxisForIsoluxChart", resourceCulture);
        }
    }
    
    public static string HorizontalAxisForViewSettings {
        get {
            return ResourceManager.GetString("HorizontalAxisForViewSettings", resourceCulture);
        }
    }
    
    public static byte[] HorizontalToLuminaire {
        get {
            object obj = ResourceManager.GetObject("HorizontalToLuminaire", resourceCulture);
            return ((byte[])(obj));
        }
    }
    
    public static byte[] HorizontalToWall {
        get {
            object obj = ResourceManager.GetObject("HorizontalToWall", resourceCulture);
            return ((byte[])(obj));
        }
    }
    
    public static string Illuminance {
        get {
            return ResourceManager.GetString("Illuminance", resourceCulture);
        }
    }
    
    public static string IsoluxChartRenderIssue {
        get {
            return ResourceManager.GetString("IsoluxChartRenderIssue", resourceCulture);
        }
    }
    
    public static string LampCrosswiseAxis {
        get {
            return ResourceManager.GetString("LampCrosswiseAxis", resourceCulture);
        }
    }
    
    public static string LampEndwiseAxis {
        get {
            return ResourceManager.GetString("LampEndwiseAxis", resourceCulture);
        }
    }
    
    public static string LampFluxIsZero {
        get {
            return ResourceManager.GetString("LampFluxIsZero", resourceCulture);
        }
    }
    
    public static string LightDistributionBodyCompletelyIndirect {
        get {
            return ResourceManager.GetString("LightDistributionBodyCompletelyIndirect", resourceCulture);
        }
    }
    
    public static string LightDistributionIsIndirectOnly {
        get {
            return ResourceManager.GetString("LightDistributionIsIndirectOnly", resourceCulture);
        }
    }
    
    public static string LuminaireFluxIsZero {
        get {
            return ResourceManager.GetString("LuminaireFluxIsZero", resourceCulture);
        }
    }
    
    public static string LuminanceChartRenderIssue {
        get {
            return ResourceManager.GetString("LuminanceChartRenderIssue", resourceCulture);
        }
    }
    
    public static string MountingHeight {
        get {
            return ResourceManager.GetString("MountingHeight", resourceCulture);
        }
    }
    
    public static string PolarLdcChartRenderIssue {
        get {
            return ResourceManager.GetString("PolarLdcChartRenderIssue", resourceCulture);
        }
    }
    
    public static string ReferenceSpectrum {
        get {
            return ResourceManager.GetString("ReferenceSpectrum", resourceCulture);
        }
    }
    
    public static string RelativeEmission {
        get {
            return ResourceManager.GetString("RelativeEmission", resourceCulture);
        }
    }
    
    public static string RoomSize {
        get {
            return ResourceManager.GetString("RoomSize", resourceCulture);
        }
    }
    
    public static string SevenStepSdcm {
        get {
            return ResourceManager.GetString("SevenStepSdcm", resourceCulture);
        }
    }
    
    public static string StandardTable {
        get {
            return ResourceManager.GetString("StandardTable", resourceCulture);
        }
    }
    
    public static string SymmetryIsMissing {
        get {
            return ResourceManager.GetString("SymmetryIsMissing", resourceCulture);
        }
    }
    
    public static string TestSpectrum {
        get {
            return ResourceManager.GetString("TestSpectrum", resourceCulture);
        }
    }
    
    public static string TextForFooter {
        get {
            return ResourceManager.GetString("TextForFooter", resourceCulture);
        }
    }
    
    public static string TextForHeader {
        get {
            return ResourceManager.GetString("TextForHeader", resourceCulture);
        }
    }
    
    public static string Topview {
        get {
            return ResourceManager.GetString("Topview", resourceCulture);
        }
    }
    
    public static string Transmission {
        get {
            return ResourceManager.GetString("Transmission", resourceCulture);
        }
    }
    
    public static string UgrFooter1 {
        get {
            return ResourceManager.GetString("UgrFooter1", resourceCulture);
        }
    }
    
    public static string UgrFooter2 {
        get {
            return ResourceManager.GetString("UgrFooter2", resourceCulture);
        }
    }
    
    public static string UgrFooterLuminousFlux {
        get {
            return ResourceManager.GetString("UgrFooterLuminousFlux", resourceCulture);
        }
    }
    
    public static string UgrFooterShr {
        get {
            return ResourceManager.GetString("UgrFooterShr", resourceCulture);
        }
    }
    
    public static string UgrTableChartRenderIssue {
        get {
            return ResourceManager.GetString("UgrTableChartRenderIssue", resourceCulture);
        }
    }
    
    public static string VariationOfPosition {
        get {
            return ResourceManager.GetString("VariationOfPosition", resourceCulture);
        }
    }
    
    public static string VerticalAxisForColourVectorChart {
        get {
            return ResourceManager.GetString("VerticalAxisForColourVectorChart", resourceCulture);
        }
    }
    
    public static string VerticalAxisForIsoluxChart {
        get {
            return ResourceManager.GetString("VerticalAxisForIsoluxChart", resourceCulture);
        }
    }
    
    public static string VerticalAxisForViewSettings {
        get {
            return ResourceManager.GetString("VerticalAxisForViewSettings", resourceCulture);
        }
    }
    
    public static byte[] VerticalToLuminaire {
        get {
            object obj = ResourceManager.GetObject("VerticalToLuminaire", resourceCulture);
            return ((byte[])(obj));
        }
    }
    
    public static byte[] VerticalToWall {
        get {
            object obj = ResourceManager.GetObject("VerticalToWall", resourceCulture);
            return ((byte[])(obj));
        }
    }
    
    public static string Walls {
        get {
            return ResourceManager.GetString("Walls", resourceCulture);
        }
    }
    
    public static string Wavelength {
        get {
            return ResourceManager.GetString("Wavelength", resourceCulture);
        }
    }
}
