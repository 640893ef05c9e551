using System;
using System.IO;
using System.Text;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Export.Public;
using Dial.PhotometrySuite.Import.Public;

namespace Dial.PhotometryExport.PhotometrySuiteWrapping
{
    /// <summary>
    /// The photometry suite's import, rotation and export, as the photometry export uses them.
    /// </summary>
    public class PhotometrySuiteWrapper
    {
        /// <summary>
        /// Reads an Eulumdat or IES file's content; the format is told by the content.
        /// </summary>
        public IPhotometryData Read(byte[] content)
        {
            return PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.Automatic).Parse(new MemoryStream(content), false);
        }

        /// <summary>
        /// What was seen at C is then seen at C + angle (degrees).
        /// </summary>
        public void Rotate(IPhotometryData data, double angle)
        {
            data.ChangeLightDistribution.RotateZAxisBy(angle);
        }

        /// <summary>
        /// Writes the data as an Eulumdat (.ldt) or IES (.ies) file at the path with the type's
        /// extension added; an existing file is overwritten.
        /// </summary>
        public void Write(IPhotometryData data, PhotometryFileType fileType, string pathWithoutExtension)
        {
            IExport export;
            string extension;
            switch (fileType)
            {
                case PhotometryFileType.Eulumdat:
                    export = PhotometrySuite.Export.Module.CreateLdtExport();
                    extension = ".ldt";
                    break;
                case PhotometryFileType.Ies:
                    export = PhotometrySuite.Export.Module.CreateIesExport();
                    extension = ".ies";
                    break;
                default:
                    throw new NotSupportedException("No export for photometry file type " + fileType + ".");
            }

            export.ExportAsFile(data, pathWithoutExtension + extension, Encoding.Default);
        }
    }
}
