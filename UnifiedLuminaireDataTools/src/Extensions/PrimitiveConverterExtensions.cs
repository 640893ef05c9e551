using System.Globalization;
using System.Linq;

namespace UnifiedLuminaireDataTools.Extensions
{
    /// <summary>
    /// Numbers as text, the same on every machine (invariant culture, round-trip precision).
    /// </summary>
    public static class PrimitiveConverterExtensions
    {
        public static string ToString(double value) => value.ToString("R", CultureInfo.InvariantCulture);

        public static string[] ToString(double[] values) => values.Select(ToString).ToArray();
    }
}
