using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// A 2D camera: View puts its position at the screen centre, turned and zoomed.
    /// </summary>
    public class Camera2D
    {
        Vector2 position;
        float zoom, rotation;

        public Matrix View;

        public Camera2D(Vector2 position, float zoom, float rotation)
        {
            this.position = position;
            this.zoom = zoom;
            this.rotation = rotation;
            UpdateCamera(null);
        }

        public void UpdateCamera(GameTime gameTime)
        {
            View = Matrix.CreateTranslation(-position.X, -position.Y, 0) * Matrix.CreateRotationZ(rotation) *
                Matrix.CreateScale(zoom, zoom, 1) *
                Matrix.CreateTranslation(GameManager.screens.screenWidth / 2f, GameManager.screens.screenHeight / 2f, 0);
        }
    }
}
