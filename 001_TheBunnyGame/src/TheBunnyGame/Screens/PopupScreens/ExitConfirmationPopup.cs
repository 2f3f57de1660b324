/*
 * Popup shown over another screen to confirm leaving. B returns to the screen it covers. A reads
 * the first passed data item: true closes the game, false or no data goes to the main menu. The
 * "exit confirmation" voice cue repeats while the popup is active. Draw grows and shrinks the
 * image at the screen centre with the transition.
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

namespace TheBunnyGame
{
    public class ExitConfirmationPopup : Screen
    {
        Sprite exitCon;
        public ExitConfirmationPopup()
        {

            exitCon = new Sprite("exit confirmation");
            currentScreenState = ScreenState.Hidden;
            // IsPopup marks it as drawn over the screen named by covering.
            IsPopup = true;
        }

        public override void LoadContent()
        {
            exitCon.LoadContent(GameManager.content);
            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Active)
                return;

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B)
                || GameManager.input.keyPressed(Keys.B))
            {
                GameManager.audio.StopSound("exit confirmation");
                // covering names the screen beneath this popup, so B goes back to wherever the
                // popup was opened from.
                GameManager.screens.SwapScreen("ExitGame", covering, "ExitGame");
                GameManager.audio.StopSound("exit confirmation");
            }

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A)
                || GameManager.input.keyPressed(Keys.A))
            {
                GameManager.audio.StopSound("exit confirmation");
                // The count check lets the popup open with no data. In that case A falls through
                // to the main menu.
                if (dataPassed.Count > 0)
                {
                    // The first item must be a bool, or the cast throws.
                    if ((bool)dataPassed[0])
                        GameManager.game.Exit();
                    else
                        GameManager.screens.SwapScreen("ExitGame", "MainMenu", "ExitGame");
                }
                else
                    GameManager.screens.SwapScreen("ExitGame", "MainMenu", "ExitGame");
                GameManager.audio.StopSound("exit confirmation");
            }

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();
            if (currentScreenState == ScreenState.Active)
            {
                if (GameManager.audio.IsSoundPlaying("exit confirmation") == false)
                    GameManager.audio.PlaySound("exit confirmation");
            }
            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();
            // transitionPosition is used directly as a uniform scale. For example, 0.5 draws the
            // image at half size.
            exitCon.Scale = new Vector2(transitionPosition);
            exitCon.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
    }
}
