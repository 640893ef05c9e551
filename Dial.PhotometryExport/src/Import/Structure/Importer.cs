using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Dial.FilepathGenerator.GenerationPattern;
using Dial.FilepathGenerator.GenerationPattern.Enums;
using Dial.PhotometrySuite.Import.Public;
using Article = Structure.Article;
using ULDEngine = Structure.ULDEngine;

namespace Dial.PhotometryExport.Import.Structure
{
    /// <summary>
    /// Turns a catalogue article's photometries into photometry file models.
    /// </summary>
    public class Importer
    {
        /// <summary>
        /// One model per photometry of the article's data items, written into path under the
        /// pattern's name, from the article's name and ID, with the file types and rotation given.
        /// The last three arguments are read from their place: defaultPhotometryOnly takes the
        /// article's default photometry alone; numberFilenames adds "_1", "_2"... (the pattern's
        /// separator and a running number) when there are several photometries, so that none
        /// overwrites another; languageId is the language of the name.
        /// </summary>
        public List<PhotometryFileModel> Parse(Article article, List<PhotometryFileType> fileTypes, FilenamePattern filenamePattern, string path, double rotationAngle,
                                               bool defaultPhotometryOnly, bool numberFilenames, int languageId)
        {
            var photometries = defaultPhotometryOnly
                ? new[] { article.GetDefaultPhotometry() }.Where(p => p != null).ToList()
                : ULDEngine.GetDataItems(article).Select(d => ULDEngine.GetLEO(d).Photometry).ToList();
            var filename = filenamePattern.GenerateFilename(new Dictionary<DynamicPatternOptions, string>
            {
                [DynamicPatternOptions.LuminaireName] = article.GetName(languageId),
                [DynamicPatternOptions.LuminaireId] = article.ID.ToString(CultureInfo.InvariantCulture)
            });

            return photometries.Select((photometry, i) => new PhotometryFileModel
            {
                Content = photometry.BinaryContent,
                FilePath = Path.Combine(path, numberFilenames && photometries.Count > 1 ? filename + (char)filenamePattern.Separator + (i + 1) : filename),
                FileTypes = fileTypes,
                RotationAngle = rotationAngle
            }).ToList();
        }
    }
}
