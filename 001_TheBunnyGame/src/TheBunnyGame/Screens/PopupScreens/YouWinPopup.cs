/*
 * Shows the winner's sprite and loops the winner's sound, then offers two ways out. A puts a new
 * MainGameScreen in place of "MainGame" and swaps this popup out with the covering field. B swaps
 * this popup to "MainMenu". Only player.Index's pad or the keyboard is read, and which slot won
 * does not change the input. The winner is chosen as in the lose-a-turn popup: slots 0 and 1 use
 * p1Color and p2Color, and slot 2 is the computer.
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
    public class YouWinPopup : Screen
    {

        /// <summary>
        /// popupG holds the "gray wins" sprite drawn for the computer slot, while the sound played
        /// for that slot is "computer wins".
        /// </summary>
        Sprite popupP;
        Sprite popupB;
        Sprite popupBk;
        Sprite popupW;
        Sprite popupG;
        public YouWinPopup()
        {
            popupP = new Sprite("pink wins");
            popupB = new Sprite("blue wins");
            popupBk = new Sprite("black wins");
            popupW = new Sprite("white wins");
            popupG = new Sprite("gray wins");

            // Input and sound stay idle until currentScreenState becomes Active.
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
            if (this.currentScreenState == ScreenState.Active)
            {

                // A is read from player.Index only, with no check on dataPassed.
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) ||
                    GameManager.input.keyPressed(Keys.A))
                {
                    // All sounds are stopped before either screen change.
                    GameManager.audio.StopAllSounds();

                    // "MainGame" is replaced with a newly built MainGameScreen before this popup
                    // is swapped away with covering.
                    GameManager.screens.ReplaceScreen("MainGame", "MainGame", new MainGameScreen());
                    GameManager.screens.SwapScreen("YouWin", this.covering, "YouWin");
                }

                // B has the same guard as A. If both are pressed in one frame, both branches run,
                // A first.
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B) ||
                   GameManager.input.keyPressed(Keys.B))
                {
                    GameManager.audio.StopAllSounds();
                    // Goes to "MainMenu" without rebuilding "MainGame".
                    GameManager.screens.SwapScreen("YouWin", "MainMenu", "YouWin");
                }

                base.HandleInput();
            }
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            if (this.currentScreenState == ScreenState.Active)
            {
                // dataPassed needs three entries that can be cast to bool. With slot 0 set and
                // p1Color 1, for example, "blue wins" plays and starts again each time it ends. A
                // colour outside 0 to 3 plays nothing.
                if ((bool)dataPassed[0] == true)
                {
                    if (GameManager.data.p1Color == 0)
                        if (!GameManager.audio.IsSoundPlaying("pink wins"))
                            GameManager.audio.PlaySound("pink wins");
                    if (GameManager.data.p1Color == 1)
                        if (!GameManager.audio.IsSoundPlaying("blue wins"))
                            GameManager.audio.PlaySound("blue wins");
                    if (GameManager.data.p1Color == 2)
                        if (!GameManager.audio.IsSoundPlaying("black wins"))
                            GameManager.audio.PlaySound("black wins");
                    if (GameManager.data.p1Color == 3)
                        if (!GameManager.audio.IsSoundPlaying("white wins"))
                            GameManager.audio.PlaySound("white wins");
                }
                // This check is separate from slot 0. If both flags are set, both winners' sounds
                // can play.
                if ((bool)dataPassed[1] == true)
                {
                    if (GameManager.data.p2Color == 0)
                        if (!GameManager.audio.IsSoundPlaying("pink wins"))
                            GameManager.audio.PlaySound("pink wins");
                    if (GameManager.data.p2Color == 1)
                        if (!GameManager.audio.IsSoundPlaying("blue wins"))
                            GameManager.audio.PlaySound("blue wins");
                    if (GameManager.data.p2Color == 2)
                        if (!GameManager.audio.IsSoundPlaying("black wins"))
                            GameManager.audio.PlaySound("black wins");
                    if (GameManager.data.p2Color == 3)
                        if (!GameManager.audio.IsSoundPlaying("white wins"))
                            GameManager.audio.PlaySound("white wins");
                }
                if ((bool)dataPassed[2] == true)
                {

                    // The computer slot uses "computer wins" with no colour lookup.
                    if (!GameManager.audio.IsSoundPlaying("computer wins"))
                        GameManager.audio.PlaySound("computer wins");
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();
            // Uses the same mapping as the sounds: colour 0 draws popupP, 1 draws popupB, 2 draws
            // popupBk and 3 draws popupW. An unmatched colour draws nothing for that slot.
            if ((bool)dataPassed[0] == true)
            {
                if (GameManager.data.p1Color == 0)
                {
                    // Scale is set before each draw because slots 0 and 1 share these sprites.
                    // Both axes take transitionPosition.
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
            // The computer slot always draws the gray sprite at screenCenter.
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
