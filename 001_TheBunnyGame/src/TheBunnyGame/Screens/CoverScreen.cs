/*
 * Shows the cover picture and waits for a first A press from any of four gamepads or the keyboard.
 * The pad that presses becomes GameManager.player.Index, which later screens read for their own
 * input. Guide.IsTrialMode decides where the press leads. It stops the cover's prompt sound, plays
 * a voice cue and the song, and swaps to the main menu or the trial screen. Draw slides the cover
 * using the transition position the base Screen keeps.
 */
using System;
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
    public class CoverScreen : Screen
    {

        public Sprite back;
        public CoverScreen()
        {
            back = new Sprite("cover");
            // Starts hidden so the screen manager has to bring it in with a transition.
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
            // Polls pads 0 to 3 in order. If several press A in the same frame, the block runs for
            // each of them, so the highest pressing index is the one left in
            // GameManager.player.Index. Unlike the menus, no screen-state check comes first, so
            // presses are read during transitions too.
            for (int i = 0; i < 4; i++)
            {
                if (GameManager.input.ButtonPressed((PlayerIndex)i, Buttons.A))
                {
                    GameManager.player.Index = (PlayerIndex)i;
                    // The pad path checks trial mode and sends trial players to the "Trial" screen
                    // instead of the main menu.
                    if (!Guide.IsTrialMode)
                    {
                        GameManager.audio.StopSound("press the green button");
                        GameManager.audio.PlaySound("main menu");
                        GameManager.audio.PlaySong("Look Busy");
                        screenManager.SwapScreen("Cover", "MainMenu", "Cover");
                    }
                    else
                    {
                        GameManager.audio.StopSound("press the green button");
                        GameManager.audio.PlaySound("trial mode");
                        GameManager.audio.PlaySong("Look Busy");
                        screenManager.SwapScreen("Cover", "Trial", "Cover");
                    }
                }
            }

            // The keyboard always selects PlayerIndex.One and skips the trial check, going
            // straight to the main menu.
            if (GameManager.input.keyPressed(Keys.A))
            {
                GameManager.audio.StopSound("press the green button");
                GameManager.player.Index = PlayerIndex.One;
                GameManager.audio.PlaySound("main menu");
                GameManager.audio.PlaySong("Look Busy");
                screenManager.SwapScreen("Cover", "MainMenu", "Cover");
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

            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();
            // Passes the centre for three of the positions and a point two centre-widths to the
            // right for the last. For example, a centre of (640, 360) gives (1920, 360). The cover
            // is drawn at whatever point slideInAndOut returns for the current TransitionPosition
            // and state.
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
