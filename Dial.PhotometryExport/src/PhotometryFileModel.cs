using System.Collections.Generic;
using Dial.PhotometrySuite.Import.Public;

namespace Dial.PhotometryExport
{
    /// <summary>
    /// One photometry to write: its file content, where to and as which types, turned by
    /// RotationAngle degrees about the vertical axis.
    /// </summary>
    public class PhotometryFileModel
    {
        public byte[] Content { get; set; }

        /// <summary>
        /// Folder and name of the files, without extension: each type adds its own.
        /// </summary>
        public string FilePath { get; set; }

        public List<PhotometryFileType> FileTypes { get; set; }

        public double RotationAngle { get; set; }
    }
}
