/*
 * Sets up a drawable game component that exposes the game, content, graphics, shared data and
 * manager objects through static fields for other code to reach. The constructor stores the passed
 * objects, creates the player and game data and an empty text dictionary, and registers the
 * screen, input, audio and device components with the game. LoadContent builds both batches, hands
 * the content manager to the screen manager and loads every Text entry. Draw passes both batches
 * to the screen manager. Each new instance replaces every static field.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using XNALibrary;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace XNALibrary
{
    public class GameManager : Microsoft.Xna.Framework.DrawableGameComponent
    {
		public static ScreenManager screens;
		public static InputManager input;
		public static AudioManager audio;
		public static DeviceManager devices;

        public static Microsoft.Xna.Framework.Game game;
        public static SpriteBatch spriteBatch;
        public static PrimitiveBatch primitiveBatch;
        public static ContentManager content;
        public static GraphicsDeviceManager graphics;

        public static PlayerData player;
        public static GameData data;

        public static Dictionary<string, Text> gameText;

        public GameManager(Game mainGame, ContentManager contentManager, GraphicsDeviceManager graphicsManager)
            : base(mainGame)
        {
            game = mainGame;
            content = contentManager;
            graphics = graphicsManager;

            // Set up data classes to pass as references
            player = new PlayerData();
			data = new GameData();

            gameText = new Dictionary<string, Text>();

            //Add Screen Manager Component
			screens = new ScreenManager(mainGame);
            game.Components.Add(screens);
            
			//Add Input Manager Component
			input = new InputManager(mainGame);
			game.Components.Add(input);

			//Add Audio Manager Component
			audio = new AudioManager(mainGame);
			game.Components.Add(audio);

			//Add Device Manager Componenet
			devices = new DeviceManager(mainGame);
			game.Components.Add(devices);
		}

        protected override void LoadContent()
        {
            // Built here, not in the constructor, because they need graphics.GraphicsDevice, which
            // XNA has created by the time LoadContent runs.
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            primitiveBatch = new PrimitiveBatch(graphics.GraphicsDevice);

            screens.LoadContent(content);
            
            // Load the gameText data in the dictionary
            foreach (KeyValuePair<string, Text> textData in gameText)
                textData.Value.LoadContent();

            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            screens.Draw(spriteBatch, primitiveBatch);

            base.Draw(gameTime);
        }
    }
}
