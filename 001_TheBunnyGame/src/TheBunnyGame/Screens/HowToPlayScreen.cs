/*
 * Shows a full-screen how-to-play image that slides with the screen transition, plays its own
 * sound while fully shown, and goes back to the main menu when B is pressed on the player's
 * gamepad or the keyboard. Each update checks input first, then keeps the sound going, then runs
 * the base update. Pressing B stops this screen's sound, starts the menu sound and asks the screen
 * manager to swap screens.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using XNALibrary;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
namespace TheBunnyGame
{
    public class HowToPlayScreen : Screen 
    {
        public Sprite back;
        public HowToPlayScreen()
        {
            back = new Sprite("how to play");
            this.currentScreenState = ScreenState.TransitionOn;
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

        public override void HandleInput()
        {
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B) ||
               GameManager.input.keyPressed(Keys.B))
            {
                // Stopping this sound before the menu sound starts keeps the two from playing over
                // each other.
                GameManager.audio.StopSound("how to play");
                GameManager.audio.PlaySound("main menu");
                GameManager.screens.SwapScreen("HowToPlay", "MainMenu", "HowToPlay");
            }
            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            if (this.currentScreenState == ScreenState.Active)
            {
                // Restarts the sound each time it ends, so it repeats only while the screen is
                // active and not during transitions.
                if (!GameManager.audio.IsSoundPlaying("how to play"))
                    GameManager.audio.PlaySound("how to play");
            }
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // The fourth position sits one full screen width right of centre: with a centre X of
            // 400 it is X 1200.
            Vector2 pos = TransitionEffect.slideInAndOut(GameManager.screens.screenCenter, GameManager.screens.screenCenter,
                                                                 GameManager.screens.screenCenter, new Vector2(GameManager.screens.screenCenter.X * 3, GameManager.screens.screenCenter.Y),
                                                                 base.TransitionPosition, this.currentScreenState);
            back.Draw(spriteBatch, pos, Color.White);

            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
    }
}
