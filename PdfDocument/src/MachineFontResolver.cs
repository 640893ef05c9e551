using PdfSharp.Fonts;
using SkiaSharp;

namespace PdfDocument
{
    /// <summary>
    /// Gives PDFsharp the fonts installed on this machine (fontconfig on Linux, the system fonts on
    /// Windows) through SkiaSharp; a family that is not installed falls back to the machine's
    /// default font, and a missing bold or italic face is simulated.
    /// </summary>
    internal class MachineFontResolver : IFontResolver
    {
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            using SKTypeface typeface = SKTypeface.FromFamilyName(familyName, Style(isBold, isItalic));
            bool bold = typeface.FontWeight >= (int) SKFontStyleWeight.SemiBold;
            bool italic = typeface.FontSlant != SKFontStyleSlant.Upright;
            return new FontResolverInfo($"{typeface.FamilyName}|{bold}|{italic}", isBold && !bold, isItalic && !italic);
        }

        public byte[] GetFont(string faceName)
        {
            string[] parts = faceName.Split('|');
            using SKTypeface typeface = SKTypeface.FromFamilyName(parts[0], Style(bool.Parse(parts[1]), bool.Parse(parts[2])));
            using SKStreamAsset stream = typeface.OpenStream();
            byte[] bytes = new byte[stream.Length];
            stream.Read(bytes, bytes.Length);
            return bytes;
        }

        private static SKFontStyle Style(bool isBold, bool isItalic)
        {
            return new SKFontStyle(isBold ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal, SKFontStyleWidth.Normal,
                isItalic ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright);
        }
    }
}
