using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    /// <summary>
    /// A 3D camera at a position, turned by its rotations about the X, Y and Z axes
    /// </summary>
    public class Camera3D
    {
        #region Fields

        /// <summary>
        /// Angles in radians, as Quaternion.CreateFromAxisAngle expects. rotationZ is never set in
        /// this class, so it stays 0 unless a subclass changes it.
        /// </summary>
        protected float rotationX;
        protected float rotationY;
        protected float rotationZ;

        // The camera's forward and right before it is turned
        protected Vector3 forward = Vector3.Forward;
        protected Vector3 right = Vector3.Right;

        private Matrix projection;

        #endregion

        #region Getters and Setters

        public Vector3 Position { get; set; }

        /// <summary>
        /// The view from the position, turned by the rotations
        /// </summary>
        public Matrix View
        {
            get
            {
                // Rebuilt from the three angles on every read, so changes to them take effect on
                // the next View.
                Quaternion camRotation =
                    Quaternion.CreateFromAxisAngle(Vector3.Up, rotationY) *
                    Quaternion.CreateFromAxisAngle(Vector3.Right, rotationX) *
                    Quaternion.CreateFromAxisAngle(Vector3.Backward, rotationZ);
                return Matrix.CreateLookAt(Position, Position + Vector3.Transform(forward, camRotation),
                    Vector3.Transform(Vector3.Up, camRotation));
            }
        }

        public Matrix Projection
        {
            get { return projection; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="viewport">The part of the display the camera renders to</param>
        /// <param name="position">The position of the camera in world space</param>
        /// <param name="target">The position the camera looks at in world space</param>
        public Camera3D(Viewport viewport, Vector3 position, Vector3 target)
        {
            Position = position;
            // target must differ from position; otherwise Normalize gets a zero vector and the
            // angles become NaN.
            Vector3 direction = Vector3.Normalize(target - position);
            // Looking down -Z (Vector3.Forward) gives a yaw of 0. From (0, 2, 10) towards the
            // origin, direction ≈ (0, -0.196, -0.981), so yaw = 0 and pitch = asin(-0.196) ≈
            // -0.197.
            rotationY = (float)Math.Atan2(-direction.X, -direction.Z);
            rotationX = (float)Math.Asin(direction.Y);
            // A 45° field of view with near and far planes at 0.1 and 1000. The aspect ratio is
            // fixed here and does not follow later viewport changes.
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, viewport.AspectRatio, 0.1f, 1000f);
        }

        #endregion
    }
}
