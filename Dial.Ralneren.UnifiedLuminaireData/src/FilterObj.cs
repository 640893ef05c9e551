namespace Dial.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// A filter of the legacy API; its callers set no values on it.
    /// </summary>
    public class FilterObj
    {
    }

    /// <summary>
    /// Empty subclass under the Class-suffixed name the legacy interface expects.
    /// </summary>
    public class FilterObjClass : FilterObj
    {
    }

    /// <summary>
    /// A relation between filters of the legacy API; its callers set no values on it.
    /// </summary>
    public class FilterRelationObj
    {
    }

    /// <summary>
    /// Empty subclass under the Class-suffixed name the legacy interface expects.
    /// </summary>
    public class FilterRelationObjClass : FilterRelationObj
    {
    }
}
