using Dial.PhotometrySuite.Core.Public;

namespace LuminaireDataTools.Abstracts;

/// <summary>
/// Loads photometry either from a file path or from bytes already in memory.
/// </summary>
public interface IPhotometryLoader
{
    /// <summary>
    /// Reads the full photometry data from given file.
    /// For performance reasons, use the other method if you just need to read the properties.
    /// </summary>
    /// <param name="file">The path of file to load.</param>
    /// <returns>A <see cref="IPhotometryData" /> object containing the content of the file.</returns>
    IPhotometryData CreatePhotometryData(string file);

    /// <summary>
    /// Reads the full photometry data from given byte array.
    /// </summary>
    /// <param name="data">The byte array containing the data.</param>
    /// <returns>A <see cref="IPhotometryData" /> object containing the content of the file.</returns>
    IPhotometryData CreatePhotometryData(byte[] data);
}
