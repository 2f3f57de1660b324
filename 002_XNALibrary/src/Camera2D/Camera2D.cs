using Microsoft.Xna.Framework;

namespace XNALibrary
{
    /// <summary>
    /// An orthographic camera looking down the Z axis at the XY plane, used to draw
    /// 3D models over a 2D screen. The screen's height shows 48 units at zoom 1.
    /// </summary>
    public class Camera2D
    {
        #region Fields

        public Vector2 position;
        public float zoom;
        public float rotation;

        public Matrix view;
        public Matrix projection;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="position">The point of the XY plane at the screen's centre</param>
        /// <param name="zoom">How much larger than at zoom 1 things are drawn</param>
        /// <param name="rotation">The camera's turn about the Z axis, in radians</param>
        public Camera2D(Vector2 position, float zoom, float rotation)
        {
            this.position = position;
            this.zoom = zoom;
            this.rotation = rotation;
            UpdateCamera();
        }

        /// <summary>
        /// Recomputes the view and projection from the position, zoom and rotation
        /// </summary>
        public void UpdateCamera()
        {
            Vector3 up = Vector3.Transform(Vector3.Up, Matrix.CreateRotationZ(rotation));
            view = Matrix.CreateLookAt(new Vector3(position, 50f), new Vector3(position, 0f), up);

            float height = 48f / zoom;
            projection = Matrix.CreateOrthographic(height * GameManager.graphics.GraphicsDevice.Viewport.AspectRatio, height, 0.1f, 100f);
        }
    }
}
