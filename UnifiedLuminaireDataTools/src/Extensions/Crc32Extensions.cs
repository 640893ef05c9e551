using System.IO.Hashing;
using System.Text;

namespace UnifiedLuminaireDataTools.Extensions
{
    public static class Crc32Extensions
    {
        /// <summary>
        /// CRC32 of the text's UTF-8 bytes.
        /// </summary>
        public static uint CreateCrc32(this string text) => Crc32.HashToUInt32(Encoding.UTF8.GetBytes(text));
    }
}
