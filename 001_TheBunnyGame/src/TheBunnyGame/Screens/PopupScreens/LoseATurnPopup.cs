/*
 * Announces that a player lost a turn by drawing one of five sprites and playing a matching voice
 * sound, and closes when A is pressed. The slot flags in dataPassed pick the case together with
 * the colours in GameManager.data. Slot 0 uses p1Color and slot 1 uses p2Color, with 0 for pink, 1
 * for blue, 2 for black and 3 for white. Slot 2 uses the computer sprite and sound whatever the
 * colours are. Update calls HandleInput, keeps the chosen sound playing while Active, then runs
 * the base update. Draw repeats the same choice so that the picture matches the sound.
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
    public class LoseATurnPopup : Screen
    {
        /// <summary>
        /// There are four colour variants and one computer variant. All five are built and loaded
        /// up front, because the one to show is only known from dataPassed at update and draw time.
        /// </summary>
        Sprite popupP;
        Sprite popupB;
        Sprite popupBk;
        Sprite popupW;
        Sprite popupG;

        public LoseATurnPopup()
        {
            popupP = new Sprite("pink lost a turn");
            popupB = new Sprite("blue lost a turn");
            popupBk = new Sprite("black lost a turn");
            popupW = new Sprite("white lost a turn");
            popupG = new Sprite("computer lost a turn");

            // Input and sound stay idle until the state becomes Active.
            this.currentScreenState = ScreenState.TransitionOn;
            IsPopup = true;
        }

        public override void LoadContent()
        {
            popupP.LoadContent(GameManager.content);
            popupB.LoadContent(GameManager.content);
            popupBk.LoadContent(GameManager.content);
            popupW.LoadContent(GameManager.content);
            popupG.LoadContent(GameManager.content);

            base.LoadContent();
        }

        public override void HandleInput()
        {
            // Nothing is read before the state is Active, so presses made during TransitionOn are
            // ignored.
            if (this.currentScreenState == ScreenState.Active)
            {
                // Every slot is cast on each Active frame, so dataPassed must hold three entries
                // that can be cast to bool.
                if ((bool)dataPassed[0] == true)
                {
                    // Slot 0 reads the A button from player.Index's pad. Slot 1 reads Player2 and
                    // slot 2 reads player.Index again. The A key on the keyboard closes the popup
                    // for any slot.
                    if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) ||
                           GameManager.input.keyPressed(Keys.A))
                    {
                        GameManager.screens.SwapScreen("LoseATurn", this.covering);
                        // Stops every sound rather than one named sound, because the voice line
                        // that is playing depends on the colour and the slot.
                        GameManager.audio.StopAllSounds();
                    }
                }

                if ((bool)dataPassed[1] == true)
                {
                    if (GameManager.input.ButtonPressed(GameManager.player.Player2, Buttons.A) ||
                           GameManager.input.keyPressed(Keys.A))
                    {
                        GameManager.screens.SwapScreen("LoseATurn", this.covering);
                        GameManager.audio.StopAllSounds();
                    }
                }

                if ((bool)dataPassed[2] == true)
                {
                    if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) ||
                            GameManager.input.keyPressed(Keys.A))
                    {
                        GameManager.screens.SwapScreen("LoseATurn", this.covering);
                        GameManager.audio.StopAllSounds();
                    }
                }
                base.HandleInput();
            }
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            if (this.currentScreenState == ScreenState.Active)
            {
                // Each colour has its own guarded PlaySound. For example, slot 0 with p1Color 2
                // plays "black lose 1 turn" and starts it again whenever it ends. A colour outside
                // 0 to 3 matches no branch, so no sound plays for that slot.
                if ((bool)dataPassed[0] == true)
                {
                    if (GameManager.data.p1Color == 0)
                        if (!GameManager.audio.IsSoundPlaying("pink lose 1 turn"))
                            GameManager.audio.PlaySound("pink lose 1 turn");
                    if (GameManager.data.p1Color == 1)
                        if (!GameManager.audio.IsSoundPlaying("blue lose 1 turn"))
                            GameManager.audio.PlaySound("blue lose 1 turn");
                    if (GameManager.data.p1Color == 2)
                        if (!GameManager.audio.IsSoundPlaying("black lose 1 turn"))
                            GameManager.audio.PlaySound("black lose 1 turn");
                    if (GameManager.data.p1Color == 3)
                        if (!GameManager.audio.IsSoundPlaying("white lose 1 turn"))
                            GameManager.audio.PlaySound("white lose 1 turn");
                }
                 // This check is separate from slot 0. If both flags are set, both branches run
                 // and two voice sounds can play at once.
                 if ((bool)dataPassed[1] == true)
                {
                    if (GameManager.data.p2Color == 0)
                        if (!GameManager.audio.IsSoundPlaying("pink lose 1 turn"))
                            GameManager.audio.PlaySound("pink lose 1 turn");
                    if (GameManager.data.p2Color == 1)
                        if (!GameManager.audio.IsSoundPlaying("blue lose 1 turn"))
                            GameManager.audio.PlaySound("blue lose 1 turn");
                    if (GameManager.data.p2Color == 2)
                        if (!GameManager.audio.IsSoundPlaying("black lose 1 turn"))
                            GameManager.audio.PlaySound("black lose 1 turn");
                    if (GameManager.data.p2Color == 3)
                        if (!GameManager.audio.IsSoundPlaying("white lose 1 turn"))
                            GameManager.audio.PlaySound("white lose 1 turn");
                }
                 if ((bool)dataPassed[2] == true)
                 {

                     // The computer slot does no colour lookup and always uses the same sound.
                     if (!GameManager.audio.IsSoundPlaying("computer lose 1 turn"))
                         GameManager.audio.PlaySound("computer lose 1 turn");
                 }
            }
            base.Update(gameTime);
        }

            public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
            {
                spriteBatch.Begin();
                // Uses the same mapping as Update: p1Color 0 draws popupP, 1 draws popupB, 2 draws
                // popupBk and 3 draws popupW. Any other value draws nothing for this slot.
                if ((bool)dataPassed[0] == true)
                {
                    if (GameManager.data.p1Color == 0)
                    {
                        // Scale is set just before each draw because the colour sprites are shared
                        // between slots 0 and 1. Both axes take transitionPosition, so 0.5 gives
                        // (0.5, 0.5).
                        popupP.Scale = new Vector2(this.transitionPosition);
                        popupP.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                    }
                    if (GameManager.data.p1Color == 1)
                    {
                        popupB.Scale = new Vector2(this.transitionPosition);
                        popupB.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                    }
                    if (GameManager.data.p1Color == 2)
                    {
                        popupBk.Scale = new Vector2(this.transitionPosition);
                        popupBk.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                    }
                    if (GameManager.data.p1Color == 3)
                    {
                        popupW.Scale = new Vector2(this.transitionPosition);
                        popupW.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                    }
                }
                // With slot 1 set, p2Color picks the sprite in the same way. For example, p2Color
                // 3 draws popupW at screenCenter.
                if ((bool)dataPassed[1] == true)
                {
                    if (GameManager.data.p2Color == 0)
                    {
                        popupP.Scale = new Vector2(this.transitionPosition);
                        popupP.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                    }
                    if (GameManager.data.p2Color == 1)
                    {
                        popupB.Scale = new Vector2(this.transitionPosition);
                        popupB.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                    }
                    if (GameManager.data.p2Color == 2)
                    {
                        popupBk.Scale = new Vector2(this.transitionPosition);
                        popupBk.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                    }
                    if (GameManager.data.p2Color == 3)
                    {
                        popupW.Scale = new Vector2(this.transitionPosition);
                        popupW.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                    }
                }
                // The computer slot always draws popupG, whatever the colours are.
                if ((bool)dataPassed[2] == true)
                {
                    popupG.Scale = new Vector2(this.transitionPosition);
                    popupG.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                }
                spriteBatch.End();
                base.Draw(spriteBatch, primBatch);
        }
    }
}
