namespace Dial.PlugIns.Models.Enums
{
    public enum SortValue
    {
        OrderingNumber,
        ArticleName,
        ArticleNumber,
        Power,
        Flux,
        ColourTemperature,
        Efficacy
    }

    public enum SortOrder
    {
        Ascending,
        Descending
    }

    /// <summary>
    /// File format of the search table; SearchTableExtension adds no extension to the file name.
    /// </summary>
    public enum SearchTableFileFormats
    {
        SearchTableExtension,
        ZipFormat,
        XmlFormat
    }

    /// <summary>
    /// Emergency lighting of an article; the second name of each value is the one the filter
    /// choices use.
    /// </summary>
    public enum EmergencyLightingProperty
    {
        None,
        OnlyEmergency,
        Both,
        NoEmergency,
        EmergencyLightingOnly = OnlyEmergency,
        EmergencyLightingCombined = Both,
        NoEmergencyLighting = NoEmergency
    }

    /// <summary>
    /// Light colour from the colour temperature: warm up to 3300 K, neutral up to 5300 K, daylight
    /// above. The second name of each value is the one the filter choices use.
    /// </summary>
    public enum CalculatedLightColour
    {
        None,
        Warm,
        InBetween,
        Cold,
        Other = None,
        WarmWhite = Warm,
        NeutralWhite = InBetween,
        DaylightWhite = Cold
    }
}
