/*
 * A MonoGame window that draws up to three design surfaces and a list of coloured polylines in 3D.
 * The constructor builds all the geometry: it drops null surfaces, centres every point on the
 * middle of their shared bounding box, flips axes for the grid direction, and shades and colours
 * each triangle. It also turns boundary edges and map-object segments into line vertices.
 * LoadContent then places the camera from m_target and m_size, and Draw paints the triangles with
 * depth testing and the lines over them without it.
 */
using System;
using System.Collections.Generic;
using Brimeto.Notelib;
using Brimeto.Notelib.Units;
using Brimeto.SCS900.Framework.Data;
using Brimeto.SCS900.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brimeto.SCS900.Monogame3D
{
    /// <summary>
    /// The window that shows the design surfaces and the map objects in 3D.
    /// </summary>
    public class GameEngine : Game
    {
        private Color m_backGroundColor;
        /// <summary>
        /// Bounding-box centre per input index (northing, easting, elevation); it stays zero when
        /// there are no points.
        /// </summary>
        private double[] m_middle = new double[3];
        /// <summary>
        /// With Z at -1, a larger northing moves toward -Z, away from the camera, which LoadContent
        /// places on the +Z side.
        /// </summary>
        private Vector3 m_mirror = new Vector3(1, 1, -1);
        private Vector3 m_target;
        /// <summary>
        /// It only grows from 1, so a single point still gives a usable camera distance and clip
        /// range.
        /// </summary>
        private float m_size = 1;
        private VertexPositionColor[] m_triangles;
        private VertexPositionColor[] m_lines;
        private BasicEffect m_effect;

        public GameEngine(string title, IApplicationLogger logger, IDesignSurface designSurface,
            IDesignSurface designSurface1, IDesignSurface designSurface2, GridCoordinate gridCoordinateSystem,
            List<View3D_MapObject> mapObjects, double[] cameraTarget, int colorScheme, int boundaryColor,
            int backGroundColor, int meshColor, int projectId, bool fullScreen)
        {
            new GraphicsDeviceManager(this).IsFullScreen = fullScreen;
            Content.RootDirectory = ResourceConfig.ResourcePath;
            if (title == null)
                title = string.Format(new NLResourceSmartString("View3DTitle").ToString(), projectId);
            Window.Title = title;
            m_backGroundColor = ToColor(backGroundColor);
            // South grids grow northing southward, so Z is flipped back; west grids grow easting
            // westward, so X is flipped.
            if (gridCoordinateSystem == GridCoordinate.SouthWest || gridCoordinateSystem == GridCoordinate.SouthEast)
                m_mirror.Z = 1;
            if (gridCoordinateSystem == GridCoordinate.SouthWest || gridCoordinateSystem == GridCoordinate.NorthWest)
                m_mirror.X = -1;

            List<IDesignSurface> surfaces = new List<IDesignSurface>(
                new IDesignSurface[] { designSurface, designSurface1, designSurface2 });
            surfaces.RemoveAll(delegate(IDesignSurface surface) { return surface == null; });
            // Only these points set the centre and size, so the map objects are kept in view too.
            List<double[]> shown = new List<double[]>();
            foreach (IDesignSurface surface in surfaces)
                shown.AddRange(surface.Points);
            foreach (View3D_MapObject mapObject in mapObjects)
                shown.AddRange(mapObject.Points);
            // left with the bounds of the elevation, for the colours
            double low = 0;
            double high = 0;
            // With no points the loop is skipped, leaving low and high at 0, the centre at zero
            // and m_size at 1. Example: northing 0 to 100 and elevation 10 to 14 give middles 50
            // and 12, and m_size 100, the largest extent.
            for (int i = 0; i < 3 && shown.Count > 0; i++)
            {
                low = double.MaxValue;
                high = double.MinValue;
                foreach (double[] point in shown)
                {
                    low = Math.Min(low, point[i]);
                    high = Math.Max(high, point[i]);
                }
                m_middle[i] = (low + high) / 2;
                m_size = (float)Math.Max(m_size, high - low);
            }
            // Without a target, m_target stays the zero vector, which is the bounding-box centre
            // after ToVector.
            if (cameraTarget != null)
                m_target = ToVector(cameraTarget);

            Color mesh = ToColor(meshColor);
            Color boundary = ToColor(boundaryColor);
            Vector3 light = Vector3.Normalize(new Vector3(-1, 2, -1));
            List<VertexPositionColor> triangles = new List<VertexPositionColor>();
            List<VertexPositionColor> lines = new List<VertexPositionColor>();
            foreach (IDesignSurface surface in surfaces)
            {
                foreach (int[] triangle in surface.Triangles)
                {
                    Vector3[] corners = new Vector3[3];
                    for (int i = 0; i < 3; i++)
                        corners[i] = ToVector(surface.Points[triangle[i]]);
                    // The absolute dot product makes shading independent of winding: 0.4 when a
                    // face is edge-on to the light, 1.0 when it faces it.
                    Vector3 normal = Vector3.Normalize(Vector3.Cross(corners[1] - corners[0], corners[2] - corners[0]));
                    float shade = 0.4f + 0.6f * Math.Abs(Vector3.Dot(normal, light));
                    for (int i = 0; i < 3; i++)
                    {
                        // Elevation as a fraction of the range: with low 10 and high 14, a corner
                        // at 12 gives 0.5, halfway from blue to red. The 0.001 floor avoids
                        // dividing by zero on flat data.
                        float rise = (float)((surface.Points[triangle[i]][2] - low) / Math.Max(high - low, 0.001));
                        // Scheme 0 uses the single mesh colour, and any other value uses the ramp.
                        // Multiplying by shade scales alpha as well as RGB.
                        Color color = colorScheme == 0 ? mesh : Color.Lerp(Color.Blue, Color.Red, rise);
                        triangles.Add(new VertexPositionColor(corners[i], color * shade));
                    }
                }
                // These lists are empty unless the surface computed its boundary.
                foreach (int[] edge in surface.BoundaryEdges)
                    AddLine(lines, surface.Points[edge[0]], surface.Points[edge[1]], boundary);
            }
            foreach (View3D_MapObject mapObject in mapObjects)
            {
                // A map object with n points gives n-1 segments, and none with fewer than two
                // points.
                for (int i = 1; i < mapObject.Points.Count; i++)
                    AddLine(lines, mapObject.Points[i - 1], mapObject.Points[i], ToColor(mapObject.Color));
            }
            m_triangles = triangles.ToArray();
            m_lines = lines.ToArray();

            if (logger != null)
                logger.LogFormatted(LoggingLevels.Info, "3D view of {0} triangles and {1} map objects",
                    m_triangles.Length / 3, mapObjects.Count);
        }

        protected override void LoadContent()
        {
            m_effect = new BasicEffect(GraphicsDevice);
            m_effect.VertexColorEnabled = true;
            // The camera sits 0.8 m_size above the target and 1.2 m_size toward +Z; with m_size
            // 100 that is 80 up and 120 back. The near and far planes scale with the scene as
            // well.
            m_effect.View = Matrix.CreateLookAt(m_target + new Vector3(0, 0.8f, 1.2f) * m_size, m_target, Vector3.Up);
            m_effect.Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4,
                GraphicsDevice.Viewport.AspectRatio, m_size / 100, m_size * 10);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(m_backGroundColor);
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            // Mirroring one axis reverses the triangle winding, so culling would hide faces; both
            // sides are drawn instead.
            GraphicsDevice.RasterizerState = RasterizerState.CullNone;
            m_effect.CurrentTechnique.Passes[0].Apply();
            if (m_triangles.Length > 0)
                GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, m_triangles, 0, m_triangles.Length / 3);
            // With depth testing off, the lines show even where the surface is in front of them.
            GraphicsDevice.DepthStencilState = DepthStencilState.None;
            if (m_lines.Length > 0)
                GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, m_lines, 0, m_lines.Length / 2);
            base.Draw(gameTime);
        }

        private static Color ToColor(int argb)
        {
            // Unpacks ARGB from the high byte down. For example, -16777088 is 0xFF000080, which
            // gives red 0, green 0, blue 128 and alpha 255.
            return new Color((argb >> 16) & 255, (argb >> 8) & 255, argb & 255, (argb >> 24) & 255);
        }

        /// <summary>
        /// Relative to the middle: east to the right, elevation up, north away from the camera.
        /// </summary>
        private Vector3 ToVector(double[] point)
        {
            // Easting becomes X, elevation Y and northing Z, each taken from the middle, then
            // mirrored.
            return m_mirror * new Vector3((float)(point[1] - m_middle[1]), (float)(point[2] - m_middle[2]),
                (float)(point[0] - m_middle[0]));
        }

        private void AddLine(List<VertexPositionColor> lines, double[] from, double[] to, Color color)
        {
            lines.Add(new VertexPositionColor(ToVector(from), color));
            lines.Add(new VertexPositionColor(ToVector(to), color));
        }
    }
}
