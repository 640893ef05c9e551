using System;
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.DataItem;

namespace UnifiedLuminaireDataTools.Abstract
{
    /// <summary>
    /// A luminaire data file held in memory: one luminaire (ULD) or a list of them (SLD).
    /// </summary>
    public interface IProduct : IDisposable
    {
        /// <summary>
        /// Whether the file or data holds this kind of product.
        /// </summary>
        bool IsFileReadable(string file);
        bool IsFileReadable(byte[] data);

        /// <summary>
        /// Replaces the content; data of another kind throws InvalidDataException.
        /// </summary>
        void LoadFile(string file);
        void LoadFile(byte[] data);
        void SaveFile(string file);
        byte[] SaveToArray();
    }

    /// <summary>
    /// One luminaire: texts (one entry per language, [0] first), mounting, and its data items.
    /// </summary>
    public interface IUldProduct : IProduct
    {
        int ArticleId { get; set; }
        string Manufacturer { get; set; }
        IList<UldArticleText> Texts { get; }
        UldReferencePlanes ReferencePlane { get; set; }
        UldMountingTypes MountingType { get; set; }

        /// <summary>
        /// Holds an entry for every mounting type.
        /// </summary>
        IDictionary<UldMountingTypes, UldMountingParams> DefaultMountingParams { get; }
        UldCreatorFlag CreatorFlag { get; set; }
        uint Checksum { get; set; }
        IList<IUldDataItem> DataItems { get; }

        /// <summary>
        /// CRC32 over the product's content as saved, without the checksum itself.
        /// </summary>
        uint CalculateChecksum();
    }

    public class UldArticleText
    {
        public string ArticleName { get; set; } = string.Empty;
        public string ArticleNo { get; set; } = string.Empty;
        public string OrderNo { get; set; } = string.Empty;
    }

    public class UldMountingParams
    {
        /// <summary>
        /// Default suspension or mounting distance in m.
        /// </summary>
        public double DefaultDistance { get; set; }
    }

    /// <summary>
    /// Who made the product and how; combined as flags.
    /// </summary>
    [Flags]
    public enum UldCreatorFlag
    {
        Default = 0,
        Ldt2Uld = 1,
        EnrichMetadata = 2,
        LtLiuEd = 4,
        IesUldTool = 8,
        LtLiuCibse = 16,
        LtLiuLtli = 32,
        BallastDatabase = 64,
        Lia = 128,
        LuminaireDataTools = 256,
        Eulumdat2Uld = 512,
        AsUldProduct = 1024,
        AsUldSldProduct = 2048
    }

    public enum UldReferencePlanes
    {
        CeilingLuminaire
    }

    public enum UldMountingTypes
    {
        PendantMounting
    }
}
