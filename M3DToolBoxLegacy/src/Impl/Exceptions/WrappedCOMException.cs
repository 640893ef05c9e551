using System;
using System.Runtime.InteropServices;

namespace M3DToolBoxLegacy.Impl.Exceptions
{
    /// <summary>
    /// The error that the COM-shaped legacy API hands its callers, with the original error, if any,
    /// as the inner exception.
    /// </summary>
    public class WrappedCOMException : COMException
    {
        public WrappedCOMException(string message)
            : base(message)
        {
        }

        public WrappedCOMException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
