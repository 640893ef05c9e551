using System;

using Dial.PhotometrySuite.ErrorHandling.Public;

namespace Dial.PhotometrySuite.Export
{
    [Serializable]
    public class ExportException : PhotometrySuiteException
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ExportException class with 
        /// the specified argument name and error message.
        /// </summary>
        /// <param name="paramName">
        /// The name of the invalid parameter
        /// </param>
        /// <param name="message">
        /// The error message to display for the specific exception.
        /// </param>
        public ExportException(String paramName, String message) : base(paramName, message)
        {
        }

        /// <summary>
        /// Keeps the underlying exception as the inner one, so the original cause and its stack
        /// trace stay available to whoever catches this.
        /// </summary>
        public ExportException(String paramName, String message, Exception inner) : base (paramName, message, inner)
        {
        }
        #endregion
    }

    /// <summary>
    /// Derives from ExportException, so a handler catching ExportException also receives failures
    /// raised for the photometric file format.
    /// </summary>
    [Serializable]
    public class IesExportException : ExportException
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the IesExportException class with 
        /// the specified argument name and error message.
        /// </summary>
        /// <param name="paramName">
        /// The name of the invalid parameter
        /// </param>
        /// <param name="message">
        /// The error message to display for the specific exception.
        /// </param>
        public IesExportException(String paramName, String message) : base(paramName, message)
        {
        }

        /// <summary>
        /// Same as the two-argument form, but keeps the exception that caused the failure.
        /// </summary>
        public IesExportException(String paramName, String message, Exception inner) : base (paramName, message, inner)
        {
        }
        #endregion     
    }

}
