using System.Collections.Generic;

namespace Brimeto.SCS900.Framework.Data
{
    /// <summary>
    /// A line of the view tickets: an ARGB colour, points { northing, easting, elevation }.
    /// </summary>
    public class View3D_MapObject
    {
        private int m_color;
        private List<double[]> m_points;

        public int Color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
            }
        }

        public List<double[]> Points
        {
            get
            {
                return m_points;
            }
            set
            {
                m_points = value;
            }
        }
    }
}
