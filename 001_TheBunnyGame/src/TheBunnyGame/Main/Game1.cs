using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using XNALibrary;
using TheBunnyGame;

namespace TheBunnyGame
{
	/// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        GameManager gameMan;                    //our game manager( our class )
        GamerServicesComponent gamerServ;       //used to get populate gamer information and display guides, ex: signin and gamercards
        
        public Game()
        {
            graphics = new GraphicsDeviceManager( this );
            // Screens place sprites at fixed pixel positions inside this 1280x720 buffer, e.g. the
            // die number at (1085, 170) and the roll prompt at (1100, 600) in MainGameScreen.
            graphics.PreferredBackBufferWidth = 1280;
			graphics.PreferredBackBufferHeight = 720;
			graphics.PreferMultiSampling = true;
			// MonoGame asks a new device for 32 samples where XNA took what the adapter has: 4 is what these adapters have
			graphics.PreparingDeviceSettings += (sender, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 4;
            Content.RootDirectory = "Content";

            //create our game manager and add it to our components
            gameMan = new GameManager( this, Content, graphics );
            Components.Add( gameMan );

            // Gamer Services component, which allows us to sign in, display the guide, etc...
            gamerServ = new GamerServicesComponent( this );
            Components.Add( gamerServ );
        }
       
        protected override void Initialize()
        {
			//set up all our screens
			GameManager.screens.AddScreen("MainGame", new MainGameScreen());
			// These names are the keys that every SwapScreen and ReplaceScreen call uses, such as
			// "MainGame" and "ChooseColorP2", so renaming one means changing those strings too.
			// Each screen is created once here, except MainGame, which ChooseColorScreenP2
			// replaces with a fresh instance before play starts.
			GameManager.screens.AddScreen("ShortCut", new ShortCutPopup());
			GameManager.screens.AddScreen("Rain", new RainPopup());
			GameManager.screens.AddScreen("Playground", new PlaygroundPopup());
			GameManager.screens.AddScreen("Granny", new GrannyPopup());
			GameManager.screens.AddScreen("Kitten", new KittenPopup());
			GameManager.screens.AddScreen("Taxi", new TaxiPopup());
			GameManager.screens.AddScreen("Nap", new NapPopup());
			GameManager.screens.AddScreen("Mud", new MudPopup());
			GameManager.screens.AddScreen("Trash", new TrashPopup());
			GameManager.screens.AddScreen("Gum", new GumPopup());
			GameManager.screens.AddScreen("TV", new TVPopup());
			GameManager.screens.AddScreen("CompanyIntro", new CompanyIntroScreen());
			GameManager.screens.AddScreen("Cover", new CoverScreen());
			GameManager.screens.AddScreen("MainMenu", new MainMenuScreen());
			GameManager.screens.AddScreen("HowToPlay", new HowToPlayScreen());
			GameManager.screens.AddScreen("Credits", new CreditsScreen());
			GameManager.screens.AddScreen("NumPlayers", new NumPlayersScreen());
			GameManager.screens.AddScreen("ChooseColorP1", new ChooseColorScreenP1());
			GameManager.screens.AddScreen("ChooseColorP2", new ChooseColorScreenP2());
			GameManager.screens.AddScreen("LoseATurn", new LoseATurnPopup());
			GameManager.screens.AddScreen("Turn", new TurnPopup());
			GameManager.screens.AddScreen("YouWin", new YouWinPopup());
			GameManager.screens.AddScreen("Trial", new TrialScreen());
			GameManager.screens.AddScreen("ExitGame", new ExitConfirmationPopup());

			// Songs are looked up by these names later; CoverScreen plays "Look Busy" by name.
			GameManager.audio.LoadSong("Look Busy");
			GameManager.audio.LoadSong("Take 3");
			GameManager.audio.LoadSong("Golly Gee");
			GameManager.audio.XACTProject("Audio", "BunnyGame");

            // base.Initialize initializes the added components and then calls LoadContent, so the
            // screens and audio above are registered before that happens.
            base.Initialize();

            // the company intro is the first screen shown
            GameManager.screens.SwapScreen("CompanyIntro", "CompanyIntro");
        }

        
        protected override void LoadContent()
        {

            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch( GraphicsDevice );
        }

       
        protected override void UnloadContent()
        {
        }

        
        protected override void Update( GameTime gameTime )
        {
            //call base update
            base.Update( gameTime );
        }

       
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear( Color.Black );

            //call base draw
            base.Draw( gameTime );
        }
    }
}
