using M3DToolBox.Abstract.DataItem;
using M3DToolBox.Impl.MathTypes;

namespace M3DToolBox.Abstract
{
    /// <summary>
    /// The description of a luminaire's 3D model: how it may be turned, where it stands and its
    /// light emitting objects. No reader of the model files is among these parts, so nothing
    /// here creates one; callers hand it in.
    /// </summary>
    public interface IM3dDescr
    {
        IRotateParams RotateParams { get; }
        ITransformation Transformation { get; }
        IDataItem DataItem { get; }
    }

    public interface IRotateParams
    {
        bool IsRotatable { get; }

        /// <summary>
        /// The largest turn about the X, Y and Z axes in degrees.
        /// </summary>
        Vector3D AxisParams { get; }
    }

    /// <summary>
    /// Position and size in m, rotation in degrees.
    /// </summary>
    public interface ITransformation
    {
        Vector3D Position { get; }
        Vector3D Rotation { get; }
        Vector3D Size { get; }
    }
}
