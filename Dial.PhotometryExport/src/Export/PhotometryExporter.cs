using System.Collections.Generic;
using Dial.PhotometryExport.PhotometrySuiteWrapping;

namespace Dial.PhotometryExport.Export
{
    /// <summary>
    /// Writes photometry file models as the files they name.
    /// </summary>
    public class PhotometryExporter
    {
        private readonly PhotometrySuiteWrapper _photometrySuite;

        public PhotometryExporter(PhotometrySuiteWrapper photometrySuite)
        {
            _photometrySuite = photometrySuite;
        }

        /// <summary>
        /// Each model's photometry is read, turned when its angle is not 0 (a turn loses the
        /// symmetry) and written once per file type.
        /// </summary>
        public void ExportFiles(List<PhotometryFileModel> photometryFileModels)
        {
            foreach (var model in photometryFileModels)
            {
                var data = _photometrySuite.Read(model.Content);
                if (model.RotationAngle != 0)
                {
                    _photometrySuite.Rotate(data, model.RotationAngle);
                }

                foreach (var fileType in model.FileTypes)
                {
                    _photometrySuite.Write(data, fileType, model.FilePath);
                }
            }
        }
    }
}
