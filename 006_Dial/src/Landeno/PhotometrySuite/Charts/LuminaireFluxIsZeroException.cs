using System;
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.PhotometrySuite.Charts
{
    /// <summary>
    /// Signals that the luminaire flux is zero; it is passed as the inner cause of a rendering
    /// exception.
    /// </summary>
    [Serializable]
    public class LuminaireFluxIsZeroException : PhotometrySuiteException
    {
        public LuminaireFluxIsZeroException(string paramName, string message) : base(paramName, message)
        {
        }        
    }
}
