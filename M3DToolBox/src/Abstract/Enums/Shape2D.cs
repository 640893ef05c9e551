namespace M3DToolBox.Abstract.Enums
{
    /// <summary>
    /// Outline of a flat light emitting area.
    /// </summary>
    public enum Shape2D
    {
        NotSet,
        Rectangle,
        Circular
    }
}
