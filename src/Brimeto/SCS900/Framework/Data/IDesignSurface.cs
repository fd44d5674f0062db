using System.Collections.Generic;

namespace Brimeto.SCS900.Framework.Data
{
    /// <summary>
    /// A surface of a design file (without surfaceName its first): points { northing, easting, elevation },
    /// triangles and boundary edges as indexes into Points.
    /// </summary>
    public interface IDesignSurface
    {
        IList<double[]> Points { get; }
        IList<int[]> Triangles { get; }
        IList<int[]> BoundaryEdges { get; }

        void OpenDesignSurfaceFile(string fileName, string surfaceName);

        void Close();
    }
}
