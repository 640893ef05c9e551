using M3DToolBox.Abstract.Enums;

namespace M3DToolBox.Abstract.LEO
{
    /// <summary>
    /// A light emitting object of a 3D model; UseRotationInM3D tells whether its rotation applies.
    /// </summary>
    public interface ILightEmittingObject
    {
        string Name { get; }
        ITransformation Transformation { get; }
        bool UseRotationInM3D { get; }
        Shape2D Shape2D { get; }
    }
}
