namespace Dial.PhotometrySuite.Analytics.DataInterface
{
    /// <summary>
    /// Spacing-to-height ratio of the luminaire arrangement in a UGR table (_250: 0.25).
    /// </summary>
    public enum UgrShr
    {
        _250
    }

    /// <summary>
    /// The standard a UGR table follows.
    /// </summary>
    public enum UgrStandard
    {
        Default
    }
}
