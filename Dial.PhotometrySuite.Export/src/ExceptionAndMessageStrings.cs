/*
 * Supplies fixed error message text for the export code through static read-only properties.
 */
namespace Dial.PhotometrySuite.Export
{
    internal static class ExceptionAndMessageStrings
    {
        #region Luminous Opening Messages

        public static string LuminousOpeningUnknown { get { return "Luminous opening (leo) is unknown"; } }
        #endregion
    }
}
