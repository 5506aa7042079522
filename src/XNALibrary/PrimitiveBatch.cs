/*
 * Draws line strips in screen pixels: the effect maps pixel coordinates, with the origin at the
 * top left and Y growing downward, onto the viewport, and Rectangle2D closes a rectangle's four
 * corners into one strip.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// Draws coloured lines in screen pixels.
    /// </summary>
    public class PrimitiveBatch
    {
        GraphicsDevice device;
        BasicEffect effect;

        public PrimitiveBatch(GraphicsDevice device)
        {
            this.device = device;
            effect = new BasicEffect(device);
            effect.VertexColorEnabled = true;
            // Bottom is given as the height and top as 0, so Y grows downward; the projection is
            // fixed from the viewport size at construction.
            effect.Projection = Matrix.CreateOrthographicOffCenter(0, device.Viewport.Width, device.Viewport.Height, 0, 0, 1);
        }

        public void DrawLineStrip(Vector2[] points, Color color)
        {
            VertexPositionColor[] vertices = new VertexPositionColor[points.Length];
            for (int i = 0; i < points.Length; i++)
                vertices[i] = new VertexPositionColor(new Vector3(points[i], 0), color);
            effect.CurrentTechnique.Passes[0].Apply();
            // A strip of n points has n-1 segments, so the five rectangle points give four.
            device.DrawUserPrimitives(PrimitiveType.LineStrip, vertices, 0, vertices.Length - 1);
        }
    }

    public static class Rectangle2D
    {
        /// <summary>
        /// The outline of the rectangle.
        /// </summary>
        public static void Draw(PrimitiveBatch primitiveBatch, Rectangle rectangle, Color color)
        {
            // The first corner repeats at the end to close the outline.
            primitiveBatch.DrawLineStrip(new Vector2[] {
                new Vector2(rectangle.Left, rectangle.Top), new Vector2(rectangle.Right, rectangle.Top),
                new Vector2(rectangle.Right, rectangle.Bottom), new Vector2(rectangle.Left, rectangle.Bottom),
                new Vector2(rectangle.Left, rectangle.Top) }, color);
        }
    }
}
