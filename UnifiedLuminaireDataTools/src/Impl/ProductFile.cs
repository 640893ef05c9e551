using System.IO;
using System.Text;
using System.Xml.Linq;
using UnifiedLuminaireDataTools.Abstract;

namespace UnifiedLuminaireDataTools.Impl
{
    /// <summary>
    /// Reading, probing and writing of a luminaire data file (see UldXml for the format).
    /// </summary>
    public abstract class ProductFile : IProduct
    {
        protected abstract string RootName { get; }

        protected abstract XElement Write();

        protected abstract void Read(XElement root);

        public bool IsFileReadable(string file) => File.Exists(file) && IsFileReadable(File.ReadAllBytes(file));

        public bool IsFileReadable(byte[] data) => UldXml.TryParse(data, RootName) != null;

        public void LoadFile(string file) => LoadFile(File.ReadAllBytes(file));

        public void LoadFile(byte[] data) =>
            Read(UldXml.TryParse(data, RootName) ?? throw new InvalidDataException($"The data is no {RootName} file."));

        public void SaveFile(string file) => File.WriteAllBytes(file, SaveToArray());

        public byte[] SaveToArray() => Encoding.UTF8.GetBytes(Write().ToString());

        /// <summary>
        /// A product holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
