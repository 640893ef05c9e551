namespace Dial.FilepathGenerator.GenerationPattern.Enums
{
    /// <summary>
    /// The character between two fragments of a file name.
    /// </summary>
    public enum SeparatorOptions
    {
        Underscore = '_'
    }

    /// <summary>
    /// The values that a fragment takes from the item that a file is named after.
    /// </summary>
    public enum DynamicPatternOptions
    {
        LuminaireName,
        LuminaireId
    }
}
