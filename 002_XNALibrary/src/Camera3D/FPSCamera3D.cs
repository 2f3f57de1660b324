using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Diagnostics;

namespace XNALibrary
{
    /// <summary>
    /// A first person 3D camera
    /// </summary>
    public class FPSCamera3D : Camera3D
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="viewport">
        /// The endge of the display to render the
        /// camera view to
        /// </param>
        /// <param name="position">
        /// The position of the camera in world space
        /// </param>
        /// <param name="target">
        /// The position that the camera it's looking at
        /// in world space
        /// </param>
        public FPSCamera3D(Viewport viewport, Vector3 position, Vector3 target)
            : base(viewport, position, target)
        {
        }
        #endregion

        #region Update Methods
        /// <summary>
        /// Handles input from the keyboard and gamepad
        /// </summary>
        public void HandleInput(InputManager input)
        {
            //Adjust the camera's rotation based on the left thumbstick
            rotationY -= input.ThumbStickPositionX(PlayerIndex.One, true) / 10f;
            // Full stick deflection turns 0.1 rad per call, so the turn rate follows how often
            // HandleInput runs.
            rotationX -= input.ThumbStickPositionY(PlayerIndex.One, true) / 10f;
            // Debug.WriteLine is compiled out of builds without DEBUG.
            Debug.WriteLine(input.ThumbStickPositionX(PlayerIndex.One, false).ToString());

            // Yaw about world up is applied last, after roll and pitch, so pitch never tilts the
            // yaw axis.
            Quaternion camRotation =
                    Quaternion.CreateFromAxisAngle(Vector3.Up, rotationY) *
                    Quaternion.CreateFromAxisAngle(Vector3.Right, rotationX) *
                    Quaternion.CreateFromAxisAngle(Vector3.Backward, rotationZ);

            // Move camera on right thumpstick
            Position += Vector3.Transform(new Vector3(input.ThumbStickPositionX(PlayerIndex.One, false), 0.0f, input.ThumbStickPositionY(PlayerIndex.One, false)), camRotation) / 15f;

            //Move the camera if Up is pressed on the keyboard or DPad up is pressed on the gamepad
            if (input.isKeyDown(Keys.Up) || input.IsButtonDown(PlayerIndex.One, Buttons.DPadUp))
            {
                // Forwards
                Vector3 direction = Vector3.Transform(forward, camRotation);
                // Forward is rotated by the full rotation, pitch included, so moving forward while
                // looking up also climbs. A unit forward vector moves 1/15 ≈ 0.067 per call.
                Position += direction / 15f;
            }

            //Move the camera if Down is pressed on the keyboard or DPad down is pressed on the gamepad
            if (input.isKeyDown(Keys.Down) || input.IsButtonDown(PlayerIndex.One, Buttons.DPadDown))
            {
                //Backwards
                Vector3 direction = Vector3.Transform(forward, camRotation);
                // Holding both Up and Down cancels out.
                Position -= direction / 15f;
            }

            //Move the camera if Right is pressed on the keyboard or DPad right is pressed on the gamepad
            if (input.isKeyDown(Keys.Right) || input.IsButtonDown(PlayerIndex.One, Buttons.DPadRight))
            {
                //Move Right
                Vector3 direction = Vector3.Transform(right, camRotation);
                Position += direction / 15f;
            }

            //Move the camera if Left is pressed on the keyboard or DPad left is pressed on the gamepad
            if (input.isKeyDown(Keys.Left) || input.IsButtonDown(PlayerIndex.One, Buttons.DPadLeft))
            {
                //Move Left
                Vector3 direction = Vector3.Transform(right, camRotation);
                Position -= direction / 15f;
            }
        }
        
        #endregion
    }
}
