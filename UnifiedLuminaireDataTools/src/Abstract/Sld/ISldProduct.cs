using System.Collections.Generic;

namespace UnifiedLuminaireDataTools.Abstract.Sld
{
    /// <summary>
    /// A list of luminaires with attributes (e.g. "Manufacturer", "Description") and the
    /// operations the receiving program applies to them.
    /// </summary>
    public interface ISldProduct : IProduct
    {
        IList<IUldProduct> Products { get; }
        IList<ISldOperation> Operations { get; }
        IDictionary<string, string> Attributes { get; }
        Impl.Sld.SldVersion Version { get; set; }
    }

    public interface ISldOperation
    {
        ISldProduct Parent { get; }
        int ArticleId { get; set; }
        SldOperationType OperationType { get; set; }
        SldOperationStatus OperationStatus { get; }
    }

    public enum SldOperationType
    {
        Undef = 0,
        AddIfNewer = 1,
        AddAlways = 2,
        Remove = 3
    }

    public enum SldOperationStatus
    {
        Undef
    }
}
