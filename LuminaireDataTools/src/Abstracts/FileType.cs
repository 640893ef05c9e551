namespace LuminaireDataTools.Abstracts;

/// <summary>
/// The numeric values are explicit. Keep them stable if they are stored or compared as integers.
/// FileNotExists is a result value, not a format.
/// </summary>
public enum FileType
{
    Unknown = 0,
    SLD = 1,
    ULD = 2,
    Eulumdat = 3,
    Eulumdat2 = 4,
    Ies = 5,
    CibseTm14 = 6,
    Ltli = 7,
    FileNotExists = 8,
    /// <summary>No known format by extension or content, yet the photometry parser reads it.</summary>
    Parsable = 9
}
