/*
 * Draws one screen of text, a typed-out welcome, a pulsing title, two polygons and a camera
 * readout, and saves or loads the circle's position. Each frame Update runs input first, then
 * advances the typed text and the storyboard, spins the box and tests the collision. Draw then
 * shows the results. The colliding flag and the saveStatus string carry Update's results into
 * Draw. GameData's onePlayer and colour fields are reused to hold the circle's position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XNALibrary;

namespace XNALibraryExample
{
    /// <summary>
    /// The example's one screen: text, a typed-out welcome, a storyboard, colliding polygons,
    /// a first-person camera and saving/loading through the DeviceManager
    /// </summary>
    public class ExampleScreen : Screen
    {
        #region Fields

        private const string ContainerName = "XNALibraryExample";
        private const string FileName = "example.xml";

        private Text title;
        private Text text;
        private TypedOutTextEffect typedOut;
        private StoryBoard pulse;
        private Polygon2D box;
        private Polygon2D circle;
        private bool colliding;
        private FPSCamera3D camera;
        private string saveStatus = "F5 saves the circle's position, F9 loads it back";

        #endregion

        #region Initialization

        public ExampleScreen()
        {
            title = new Text("Font");
            text = new Text("Font");

            typedOut = new TypedOutTextEffect();
            // X 640 is half of the 1280-pixel back buffer set in ExampleGame, so centre
            // justification centres the line on screen.
            typedOut.AddText("Welcome to the XNALibrary example.", TimeSpan.FromSeconds(1.5), new Vector2(640, 90), TypedOutTextEffect.Justification.center);
            typedOut.AddTimeSpan(TimeSpan.FromSeconds(0.5));
            typedOut.AddText("Arrows: camera   W/A/S/D: circle   F5: save   F9: load   Esc: quit", TimeSpan.FromSeconds(3), new Vector2(640, 125), TypedOutTextEffect.Justification.center);

            // The title's scale goes 1 -> 1.3 -> 1 every two seconds
            pulse = new StoryBoard(1f);
            pulse.AddFloatKey(TimeSpan.Zero, "Default", 1f);
            pulse.AddFloatKey(TimeSpan.FromSeconds(1), "Default", 1.3f);
            pulse.AddFloatKey(TimeSpan.FromSeconds(2), "Default", 1f);
            pulse.Start();

            box = new Polygon2D(new Vector2(700, 260), new Vector2(900, 260), new Vector2(900, 420), new Vector2(700, 420));
            circle = new Polygon2D(50f, 20f);
            circle.Position = new Vector2(400, 340);
        }

        public override void LoadContent()
        {
            title.LoadContent();
            text.LoadContent();
            camera = new FPSCamera3D(GameManager.game.GraphicsDevice.Viewport, new Vector3(0, 2, 10), Vector3.Zero);
            GameManager.devices.ShowStorageDevice();
            base.LoadContent();
        }

        #endregion

        #region Update

        public override void HandleInput()
        {
            InputManager input = GameManager.input;

            if (input.keyPressed(Keys.Escape))
                GameManager.game.Exit();

            // Held keys move the circle 4 pixels each frame; opposite keys held together cancel
            // out.
            if (input.isKeyDown(Keys.W)) circle.Position += new Vector2(0, -4);
            if (input.isKeyDown(Keys.S)) circle.Position += new Vector2(0, 4);
            if (input.isKeyDown(Keys.A)) circle.Position += new Vector2(-4, 0);
            if (input.isKeyDown(Keys.D)) circle.Position += new Vector2(4, 0);

            camera.HandleInput(input);

            if (input.keyPressed(Keys.F5))
            {
                GameData data = new GameData();
                // onePlayer true marks the record as written here, which the load step checks
                // before it moves the circle.
                data.onePlayer = true;
                // X and Y are cut to ints. The circle starts at (400, 340) and moves in steps of
                // 4, so its coordinates stay whole and survive the round trip.
                data.p1Color = (int)circle.Position.X;
                data.p2Color = (int)circle.Position.Y;
                if (GameManager.devices.SaveGame(data, ContainerName, FileName))
                    saveStatus = "Saved GameData: p1Color=" + data.p1Color + " p2Color=" + data.p2Color;
                else
                    saveStatus = "GameData was not saved";
            }

            if (input.keyPressed(Keys.F9))
            {
                // A GameData that was never saved comes back new, with onePlayer false
                GameData data = GameManager.devices.LoadGame(ContainerName, FileName);
                saveStatus = "Loaded GameData: onePlayer=" + data.onePlayer + " p1Color=" + data.p1Color + " p2Color=" + data.p2Color;
                // A record without the mark leaves the circle where it is, rather than moving it
                // to the fields' values.
                if (data.onePlayer)
                    circle.Position = new Vector2(data.p1Color, data.p2Color);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Input runs before the collision test, so a move counts in the same frame.
            HandleInput();

            typedOut.Update(gameTime);

            pulse.Update(gameTime);
            // The overshoot is kept to loop the 0–2 s keyframes: at 2.03 s the time becomes 0.03
            // s, not 0, so the pulse does not drift.
            if (pulse.positionInTime >= TimeSpan.FromSeconds(2))
                pulse.positionInTime -= TimeSpan.FromSeconds(2);
            title.Scale = new Vector2((float)pulse.UpdateValue("Default"));

            // The box turns 0.5 every frame, so its speed depends on the frame rate.
            box.Rotation += 0.5f;
            box.Update(gameTime);
            circle.Update(gameTime);
            // The centre test also counts a circle whose centre lies inside the box as colliding.
            colliding = Collision.PolygonCollision(circle, box) || Collision.PointInPolygon(circle.Position, box);

            // The base call advances the screen's transition toward Active or Hidden.
            base.Update(gameTime);
        }

        #endregion

        #region Draw

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // The rotation follows the scale: at the 1.3 peak it is 0.3 × 0.3 = 0.09 rad, and at
            // scale 1 it is 0.
            title.Draw("XNALibrary", new Vector2(640, 40), Color.Gold, (title.Scale.X - 1f) * 0.3f);
            typedOut.DrawText(text.Font, spriteBatch, Color.White);

            text.Draw(colliding ? "Colliding" : "Not colliding", new Vector2(640, 480), colliding ? Color.Red : Color.White);
            text.Draw(saveStatus, new Vector2(40, 620), Color.White, 0f, Text.Justification.Left);

            Vector3 camPos = camera.Position;
            text.Draw(string.Format("Camera ({0:0.00}, {1:0.00}, {2:0.00})", camPos.X, camPos.Y, camPos.Z), new Vector2(1240, 670), Color.White, 0f, Text.Justification.Right);

            // Mark the world origin as the camera sees it
            Vector3 origin = GameManager.game.GraphicsDevice.Viewport.Project(Vector3.Zero, camera.Projection, camera.View, Matrix.Identity);
            // Project gives depth between 0 at the near plane and 1 at the far plane. A value
            // outside that range means the origin is behind the camera or too far away, so no "+"
            // is drawn.
            if (origin.Z > 0 && origin.Z < 1)
                text.Draw("+", new Vector2(origin.X, origin.Y), Color.Lime);

            // The sprite batch ends before the polygons are drawn, so the text is flushed first
            // and the polygons appear over it.
            spriteBatch.End();

            box.Draw(primBatch, Vector2.Zero, colliding ? Color.Red : Color.Yellow);
            circle.Draw(primBatch, Vector2.Zero, colliding ? Color.Red : Color.White);

            base.Draw(spriteBatch, primBatch);
        }

        #endregion
    }
}
