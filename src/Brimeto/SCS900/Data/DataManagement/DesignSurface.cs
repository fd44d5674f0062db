/*
 * Reads one surface of a LandXML file into lists of coordinate arrays, triangles and boundary
 * edges. OpenDesignSurfaceFile picks the surface, parses its P elements into Points, maps each
 * point id to its list position, and turns F elements into triangles of those positions. The two
 * constructor flags stop that work after the points or after the triangles. The lists are null
 * until a file is opened and null again after Close.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Brimeto.SCS900.Framework.Data;

namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// A triangulated surface (TIN) read from a LandXML file.
    /// </summary>
    public class DesignSurface : IDesignSurface
    {
        private bool m_pointsOnly;
        private bool m_computeBoundary;
        private List<double[]> m_points;
        private List<int[]> m_triangles;
        private List<int[]> m_boundaryEdges;

        public DesignSurface(bool pointsOnly, bool computeBoundary)
        {
            m_pointsOnly = pointsOnly;
            m_computeBoundary = computeBoundary;
        }

        public IList<double[]> Points
        {
            get
            {
                return m_points;
            }
        }

        public IList<int[]> Triangles
        {
            get
            {
                return m_triangles;
            }
        }

        public IList<int[]> BoundaryEdges
        {
            get
            {
                return m_boundaryEdges;
            }
        }

        public void OpenDesignSurfaceFile(string fileName, string surfaceName)
        {
            XElement root = XDocument.Load(fileName).Root;
            XNamespace ns = root.Name.Namespace;
            XElement surface = null;
            // The loop runs on after a match, but only the first match is kept; with surfaceName
            // null that is the first Surface in document order.
            foreach (XElement candidate in root.Descendants(ns + "Surface"))
            {
                if (surface == null && (surfaceName == null || (string)candidate.Attribute("name") == surfaceName))
                    surface = candidate;
            }
            if (surface == null)
                throw new ArgumentException("No surface " + surfaceName + " in " + fileName);

            m_points = new List<double[]>();
            m_triangles = new List<int[]>();
            m_boundaryEdges = new List<int[]>();
            Dictionary<string, int> indexes = new Dictionary<string, int>();
            foreach (XElement point in surface.Descendants(ns + "P"))
            {
                // A repeated id is remapped to the later point, so faces can no longer reach the
                // earlier one.
                indexes[(string)point.Attribute("id")] = m_points.Count;
                // Splitting on null splits on whitespace, and the invariant culture reads "1.5"
                // the same under any locale. The array is as long as the element text, not fixed
                // at three.
                m_points.Add(Array.ConvertAll(point.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries),
                    delegate(string value) { return double.Parse(value, CultureInfo.InvariantCulture); }));
            }
            // Triangles and BoundaryEdges are then empty lists, not null.
            if (m_pointsOnly)
                return;
            // A face id with no P element throws KeyNotFoundException from the dictionary.
            foreach (XElement face in surface.Descendants(ns + "F"))
                m_triangles.Add(Array.ConvertAll(face.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries),
                    delegate(string id) { return indexes[id]; }));
            if (!m_computeBoundary)
                return;

            // Each edge is added on first sight and removed on the next, so only edges used by one
            // triangle (or an odd number) remain. The key puts the smaller index in the high 32
            // bits, so (2,0) and (0,2) match. In the square with faces 0 1 2 and 0 2 3, the
            // diagonal 0-2 cancels and four sides remain.
            Dictionary<long, int[]> edges = new Dictionary<long, int[]>();
            foreach (int[] triangle in m_triangles)
            {
                for (int i = 0; i < 3; i++)
                {
                    int[] edge = { triangle[i], triangle[(i + 1) % 3] };
                    long key = ((long)Math.Min(edge[0], edge[1]) << 32) | (uint)Math.Max(edge[0], edge[1]);
                    if (!edges.Remove(key))
                        edges.Add(key, edge);
                }
            }
            m_boundaryEdges.AddRange(edges.Values);
        }

        public void Close()
        {
            m_points = null;
            m_triangles = null;
            m_boundaryEdges = null;
        }
    }
}
