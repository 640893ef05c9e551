/*
 * Plain Exception subclass offering the four standard constructors, each forwarding to the base;
 * the protected one restores state during serialization, matching the Serializable attribute.
 */
using System;
using System.Runtime.Serialization;

namespace LuminaireDataTools.Abstracts.Exceptions;

[Serializable]
public class UnableToCreateTempFileException : Exception
{
    public UnableToCreateTempFileException()
    {
    }

    protected UnableToCreateTempFileException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public UnableToCreateTempFileException(string message) : base(message)
    {
    }

    public UnableToCreateTempFileException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
