/*
 * CreateCopy returns a new double array holding the same values, made by Clone; a null source
 * throws.
 */
namespace UnifiedLuminaireDataTools.Extensions
{
    public static class ArrayExtensions
    {
        public static double[] CreateCopy(this double[] source) => (double[])source.Clone();
    }
}
