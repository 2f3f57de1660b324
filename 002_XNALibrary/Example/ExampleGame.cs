// The XNALibrary example: one screen that shows the parts of the library The Bunny Game does not use.
// - Text: the SpriteFont "Font" loaded by name, drawn left/centre/right justified, rotated and scaled
// - TypedOutTextEffect: a welcome typed out letter by letter, with a delay between its lines
// - StoryBoard: float keyframes that pulse the title's scale and rotation
// - Polygon2D + Collision drawn through PrimitiveBatch: W/A/S/D move the circle; both turn red when they collide
// - FPSCamera3D: the arrow keys move the camera; its position is shown and a "+" marks the world origin
// - DeviceManager: F5 saves a GameData (the circle's position) as XML, F9 loads it back
// Escape quits.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XNALibrary;

namespace XNALibraryExample
{
    /// <summary>
    /// The example's game: the library's GameManager with one screen
    /// </summary>
    public class ExampleGame : Game
    {
        #region Fields

        private GraphicsDeviceManager graphics;
        private GameManager gameMan;

        #endregion

        #region Initialization

        public ExampleGame()
        {
            graphics = new GraphicsDeviceManager(this);
            // The example screen's positions assume this size, for example x = 640 as the
            // horizontal centre.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";

            // Create the library's game manager and add it to the components, as the game does
            gameMan = new GameManager(this, Content, graphics);
            // As a game component, the GameManager is updated and drawn along with the game.
            Components.Add(gameMan);
        }

        protected override void Initialize()
        {
            // Registered before base.Initialize, which initializes the components and calls
            // LoadContent.
            GameManager.screens.AddScreen("Example", new ExampleScreen());

            base.Initialize();

            // Swapped to only after base.Initialize, once the GameManager has been initialized.
            // Both arguments name the only registered screen.
            GameManager.screens.SwapScreen("Example", "Example");
        }

        #endregion

        #region Draw

        protected override void Draw(GameTime gameTime)
        {
            // Cleared before base.Draw so that the components draw over the background.
            GraphicsDevice.Clear(Color.CornflowerBlue);

            base.Draw(gameTime);
        }

        #endregion
    }
}
