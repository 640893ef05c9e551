using Dial.PhotometrySuite.Core.Public;
using System.Text;

namespace Dial.PhotometrySuite.Export.Public
{
    /// <summary>
    /// Each call takes the whole data model and yields one complete file. The encoding decides the
    /// characters and any preamble.
    /// </summary>
    public interface IExport
    {
        /// <summary>
        /// Write the full export file content to a string with the passed photometry data model.
        /// </summary>
        /// <param name="data">The photometry data.</param>
        /// <param name="encoding">The encoding to use.</param>
        /// <returns>Full content of the export file as string.</returns>
        string ExportAsText(IPhotometryData data, Encoding encoding);

        /// <summary>
        /// Write the full export file content as byte array with the passed photometry data model.
        /// </summary>
        /// <param name="data">The photometry data.</param>
        /// <param name="encoding">The encoding to use.</param>
        /// <returns>Full content of the export file as array of bytes.</returns>
        byte[] ExportAsByteArray(IPhotometryData data, Encoding encoding);

        /// <summary>
        /// Write the full export content to the passed filepath with the passed photometry data model.
        /// </summary>
        /// <param name="data">The photometry data.</param>
        /// <param name="filepath">The path to dave the exportet file at. Should contain the file name.</param>
        /// <param name="encoding">The encoding to use.</param>
        /// <returns>If saving the file was successful. </returns>
        bool ExportAsFile(IPhotometryData data, string filepath, Encoding encoding);
    }
}
