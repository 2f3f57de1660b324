/*
 * Shows the playground sprite centred on screen, loops the "playground popup" sound while Active,
 * and closes when A is pressed. Update calls HandleInput first, then restarts the sound if it has
 * stopped, then runs the base update. HandleInput only acts in the Active state. The three flags
 * in dataPassed choose the pad: slots 0 and 2 read player.Index and slot 1 reads Player2, while
 * the A key works for any slot.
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
    public class PlaygroundPopup : Screen
    {
        /// <summary>
        /// The one sprite for this popup. It can be drawn only after LoadContent has loaded it
        /// through GameManager.content.
        /// </summary>
        Sprite popup;

        public PlaygroundPopup()
        {
            popup = new Sprite("playground popup");
            // Starts in TransitionOn, so input and the sound loop wait until the state becomes
            // Active.
            this.currentScreenState = ScreenState.TransitionOn;
            IsPopup = true;
        }

        public override void LoadContent()
        {
            popup.LoadContent(GameManager.content);
            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (this.currentScreenState == ScreenState.Active)
            {
                // dataPassed must hold at least three entries that can be cast to bool. Each slot
                // is cast on every Active frame, and a missing or null entry throws.
                if ((bool)dataPassed[0] == true)
                {
                    if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) ||
                           GameManager.input.keyPressed(Keys.A))
                    {
                        // The sound is stopped before the swap, then the key "Playground" and the
                        // covering field are passed to SwapScreen.
                        GameManager.audio.StopSound("playground popup");
                        GameManager.screens.SwapScreen("Playground", this.covering);
                    }
                }

                if ((bool)dataPassed[1] == true)
                {
                    if (GameManager.input.ButtonPressed(GameManager.player.Player2, Buttons.A) ||
                           GameManager.input.keyPressed(Keys.A))
                    {
                        GameManager.audio.StopSound("playground popup");
                        GameManager.screens.SwapScreen("Playground", this.covering);
                    }                   
                }

                if ((bool)dataPassed[2] == true)
                {
                    if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) ||
                            GameManager.input.keyPressed(Keys.A))
                    {
                        GameManager.audio.StopSound("playground popup");
                        GameManager.screens.SwapScreen("Playground", this.covering);
                    }                    
                }
                // base.HandleInput is inside the Active check, so the base class sees no input
                // during transitions either.
                base.HandleInput();
            }          
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            if (this.currentScreenState == ScreenState.Active)
            {
                // PlaySound is called only when IsSoundPlaying is false. This keeps one copy
                // running and starts it again after it ends, so the sound loops while the popup is
                // Active.
                if (!GameManager.audio.IsSoundPlaying("playground popup"))
                    GameManager.audio.PlaySound("playground popup");
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();

            // Both axes take transitionPosition, so 0.5 gives (0.5, 0.5), and the sprite is drawn
            // at screenCenter.
            popup.Scale = new Vector2(this.transitionPosition);
            popup.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);

            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
    }
}
