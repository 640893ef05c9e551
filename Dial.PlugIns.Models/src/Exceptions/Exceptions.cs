using System;

namespace Dial.PlugIns.Models.Exceptions
{
    /// <summary>
    /// A field the configuration must hold is missing or empty.
    /// </summary>
    public class ConfigurationFieldMissingException : Exception
    {
        public ConfigurationFieldMissingException(string fieldName)
            : base($"Field {fieldName} is missing in the configuration")
        {
        }
    }

    /// <summary>
    /// A text is in neither the requested language nor one of its fallbacks.
    /// </summary>
    public class LanguageMissingException : Exception
    {
        public LanguageMissingException(string message) : base(message)
        {
        }
    }

    public class JsonInvalidException : Exception
    {
        public JsonInvalidException(string message) : base(message)
        {
        }
    }
}
