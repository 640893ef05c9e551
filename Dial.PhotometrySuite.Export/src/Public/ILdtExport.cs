namespace Dial.PhotometrySuite.Export.Public
{
    /// <summary>
    /// Writes Eulumdat (.ldt) files.
    /// </summary>
    public interface ILdtExport : IExport
    {
    }

    /// <summary>
    /// Writes IESNA LM-63-2002 (.ies) files.
    /// </summary>
    public interface IIesExport : IExport
    {
    }
}
