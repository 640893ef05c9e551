using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dial.PhotometrySuite.Core.Public;
using static Dial.PhotometrySuite.Import.Module;

namespace Structure
{
    /// <summary>
    /// Turns an article into the host program's luminaire data. A data item is a geometry part
    /// whose light-emitting object has a photometry.
    /// </summary>
    public static partial class ULDEngine
    {
        public static List<GeometryCombi> GetDataItems(Article article)
        {
            return article.GeometryCombis.Where(g => GetLEO(g).Photometry != null).ToList();
        }

        public static LEO GetLEO(GeometryCombi geometryCombi)
        {
            return geometryCombi.Leo;
        }

        /// <summary>
        /// True when a data item's photometry can't be read.
        /// </summary>
        public static bool HasArticleInvalidPhotometries(Article article)
        {
            var parser = CreatePhotometryParser(LorReturnMode.Automatic);
            foreach (var dataItem in GetDataItems(article))
            {
                try
                {
                    using (var stream = new MemoryStream(GetLEO(dataItem).Photometry.BinaryContent))
                    {
                        parser.Parse(stream, false);
                    }
                }
                catch (Exception)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
