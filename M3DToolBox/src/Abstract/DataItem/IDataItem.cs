using System.Collections.Generic;
using M3DToolBox.Abstract.LEO;
using M3DToolBox.Impl.MathTypes;

namespace M3DToolBox.Abstract.DataItem
{
    /// <summary>
    /// The luminaire body of a 3D model with its light emitting objects.
    /// </summary>
    public interface IDataItem
    {
        Vector3D Size { get; }
        IList<ILightEmittingObject> Leos { get; }
    }
}
