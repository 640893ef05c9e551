using System;
using Dial.PhotometrySuite.ErrorHandling.Public;

namespace Dial.PhotometrySuite.Import
{
    /// <summary>
    /// A photometry file could not be read; a zero luminous flux comes as the inner
    /// LuminaireFluxIsZeroException.
    /// </summary>
    [Serializable]
    public class ParserException : PhotometrySuiteException
    {
        public ParserException(string paramName, string message) : base(paramName, message)
        {
        }

        public ParserException(string paramName, string message, Exception inner) : base(paramName, message, inner)
        {
        }
    }

    [Serializable]
    public class LuminaireFluxIsZeroException : PhotometrySuiteException
    {
        public LuminaireFluxIsZeroException(string paramName, string message) : base(paramName, message)
        {
        }
    }
}
