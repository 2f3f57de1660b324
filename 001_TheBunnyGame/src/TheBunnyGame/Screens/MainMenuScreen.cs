/*
 * Main menu that maps four buttons on the chosen player's pad, or the same letters on the
 * keyboard, to four screens. B goes to the exit confirmation, Y to how-to-play, X to credits and A
 * to the number-of-players choice. Each choice stops the looping "main menu" voice cue before
 * swapping. Update restarts that cue whenever it has finished while the menu is active, so it
 * repeats until a choice is made. Draw slides the background in and out like the cover screen
 * does.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
using Microsoft.Xna.Framework.Input.Touch;

namespace TheBunnyGame
{
    public class MainMenuScreen : Screen
    {

        public Sprite back;
        public MainMenuScreen()
        {
            back = new Sprite("menu");
            currentScreenState = ScreenState.Hidden;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent()
        {
            back.LoadContent(GameManager.content);
            base.LoadContent();
        }



        /// <summary>
        /// This is overriden to provide user input. It's useful to check if any button is pressed on update
        /// </summary>

        public override void HandleInput()
        {
            // Input is ignored unless the screen is fully active, so a press made during a slide
            // cannot start a second swap.
            if (currentScreenState != ScreenState.Active)
                return;

            // These are separate ifs, not else-ifs. If two of the buttons are pressed in one
            // frame, each matching branch runs in this order.
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B)
                || GameManager.input.keyPressed(Keys.B))
            {
                GameManager.audio.StopSound("main menu");
                // Exit uses the SwapScreen overload that takes a bool (true here) instead of a
                // third screen name.
                GameManager.screens.SwapScreen("MainMenu", "ExitGame", true);
            }

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.Y)
                || GameManager.input.keyPressed(Keys.Y))
            {
                GameManager.audio.StopSound("main menu");
                // Starts the next screen's voice cue here, because only the Update of the active
                // menu replays "main menu".
                GameManager.audio.PlaySound("how to play");
                GameManager.screens.SwapScreen("MainMenu", "HowToPlay", "MainMenu");
            }

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.X)
                || GameManager.input.keyPressed(Keys.X))
            {
                GameManager.audio.StopSound("main menu");
                GameManager.screens.SwapScreen("MainMenu", "Credits", "MainMenu");
            }

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A)
                || GameManager.input.keyPressed(Keys.A))
            {
                GameManager.audio.StopSound("main menu");
                GameManager.audio.PlaySound("number of players");
                GameManager.screens.SwapScreen("MainMenu", "NumPlayers", "MainMenu");
            }

            base.HandleInput();
        }


        /// <summary>
        /// This is overriden to provide extra update functions. It's useful for any time interval manipulation, animations, effects, input timeouts etc.
        /// </summary>
        /// <param name="gameTime"></param>

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            // Replays the cue only when it is not already playing, so the cue loops without
            // stacking copies.
            if (currentScreenState == ScreenState.Active)
            {
                if (GameManager.audio.IsSoundPlaying("main menu") == false)
                    GameManager.audio.PlaySound("main menu");
            }

            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();
            Vector2 center = TransitionEffect.slideInAndOut(
                GameManager.screens.screenCenter,
                GameManager.screens.screenCenter,
                GameManager.screens.screenCenter,
                new Vector2(GameManager.screens.screenCenter.X * 3, GameManager.screens.screenCenter.Y),
                TransitionPosition,
                currentScreenState);

            back.Draw(spriteBatch, center, Color.White);

            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }

    }
}
