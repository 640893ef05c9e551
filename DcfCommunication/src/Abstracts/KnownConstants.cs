/*
 * Holds the strings and numbers shared by client lookup and message building: flags a client
 * registers with or searches for, part keys added to messages, the fixed entity name and version
 * written into ULD data messages, and target names.
 */
namespace DcfCommunication.Abstracts
{
    /// <summary>
    /// OfferUld is the flag this client registers with, while AcceptUld is the flag searched for to
    /// find clients that receive ULD data.
    /// </summary>
    public static class KnownFlags //-V3060
    {
        public const string OfferUld = "OfferULD";
        public const string SaveLuminaire = "SaveLuminaire";
        public const string AcceptUld = "AcceptULD";
    }

    public static class KnownMessageParts //-V3060
    {
        public const string Entity = "Entity";
        public const string EntityVersion = "EntityVersion";
        public const string ManufacturerName = "ManufName";
        public const string Flag = "Flag";
        public const string Valid = "Valid";
        public const string Target = "Target";
        public const string Uld = "ULD";
    }

    public static class KnownMessageContents //-V3060
    {
        public static class UldData
        {
            public const string Entity = "Luminaire";
            public const int EntityVersion = 1;
        }
    }

    public static class KnownTargets //-V3060
    {
        public const string RalnerenProject = "Project";
        public const string Database = "UserDatabase";
    }
}
