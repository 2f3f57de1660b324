/*
 * Popup that announces whose turn it is, with a picture and a matching voice cue. dataPassed[0],
 * [1] and [2] are bools for player one, player two and the computer. Each player's colour, 0 to 3
 * in GameManager.data.p1Color or p2Color, selects the pink, blue, black or white picture and cue.
 * The computer has its own. Update keeps the chosen cue looping while active. A on the matching
 * pad, or on the keyboard, stops every sound and swaps back to the covered screen. Draw repeats
 * the same selection to pick which picture to scale in at the centre.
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
    public class TurnPopup : Screen
    {
        /// <summary>
        /// One picture per colour value 0 to 3 ("pink turn", "blue turn", "black turn", "white
        /// turn") plus "computer turn".
        /// </summary>
        Sprite popupP;
        Sprite popupB;
        Sprite popupBk;
        Sprite popupW;
        Sprite popupG;
        public TurnPopup()
        {

            popupP = new Sprite("pink turn");
            popupB = new Sprite("blue turn");
            popupBk = new Sprite("black turn");
            popupW = new Sprite("white turn");
            popupG = new Sprite("computer turn");
            currentScreenState = ScreenState.Hidden;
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
            if (currentScreenState != ScreenState.Active)
                return;

            // The first three items are cast to bool without a count check, so the caller must
            // pass all three.
            if ((bool)dataPassed[0])
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A)
                    || GameManager.input.keyPressed(Keys.A))
                {
                    // StopAllSounds is used because which turn cue is playing depends on the
                    // colour.
                    GameManager.audio.StopAllSounds();
                    GameManager.screens.SwapScreen("Turn", covering);
                }
            // Player two's flag listens to Player2's pad. The other two flags use the stored main
            // index.
            if ((bool)dataPassed[1])
                if (GameManager.input.ButtonPressed(GameManager.player.Player2, Buttons.A)
                    || GameManager.input.keyPressed(Keys.A))
                {
                    GameManager.audio.StopAllSounds();
                    GameManager.screens.SwapScreen("Turn", covering);
                }
            // The computer's flag also accepts A from the main player's pad, letting that player
            // dismiss the computer's announcement.
            if ((bool)dataPassed[2])
                if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A)
                    || GameManager.input.keyPressed(Keys.A))
                {
                    GameManager.audio.StopAllSounds();
                    GameManager.screens.SwapScreen("Turn", covering);
                }

            base.HandleInput();
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();
            if (currentScreenState == ScreenState.Active)
            {
                // Each flag picks a cue from its player's colour. A colour outside 0 to 3 matches
                // no branch, so no cue plays.
                if ((bool)dataPassed[0])
                {
                    if (GameManager.data.p1Color == 0)
                    {
                        if (GameManager.audio.IsSoundPlaying("pink turn") == false)
                            GameManager.audio.PlaySound("pink turn");
                    }
                    if (GameManager.data.p1Color == 1)
                    {
                        if (GameManager.audio.IsSoundPlaying("blue turn") == false)
                            GameManager.audio.PlaySound("blue turn");
                    }
                    if (GameManager.data.p1Color == 2)
                    {
                        if (GameManager.audio.IsSoundPlaying("black turn") == false)
                            GameManager.audio.PlaySound("black turn");
                    }
                    if (GameManager.data.p1Color == 3)
                    {
                        if (GameManager.audio.IsSoundPlaying("white turn") == false)
                            GameManager.audio.PlaySound("white turn");
                    }
                }
                if ((bool)dataPassed[1])
                {
                    if (GameManager.data.p2Color == 0)
                    {
                        if (GameManager.audio.IsSoundPlaying("pink turn") == false)
                            GameManager.audio.PlaySound("pink turn");
                    }
                    if (GameManager.data.p2Color == 1)
                    {
                        if (GameManager.audio.IsSoundPlaying("blue turn") == false)
                            GameManager.audio.PlaySound("blue turn");
                    }
                    if (GameManager.data.p2Color == 2)
                    {
                        if (GameManager.audio.IsSoundPlaying("black turn") == false)
                            GameManager.audio.PlaySound("black turn");
                    }
                    if (GameManager.data.p2Color == 3)
                    {
                        if (GameManager.audio.IsSoundPlaying("white turn") == false)
                            GameManager.audio.PlaySound("white turn");
                    }
                }
                // The computer's cue does not depend on any colour.
                if ((bool)dataPassed[2])
                {
                    if (GameManager.audio.IsSoundPlaying("computer turn") == false)
                        GameManager.audio.PlaySound("computer turn");
                }
            }
            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();
            // Follows the same selection as Update. For example, flags {false, true, false} with
            // p2Color 1 draw "blue turn" at the centre, scaled by transitionPosition.
            if ((bool)dataPassed[0])
            {
                if (GameManager.data.p1Color == 0)
                {
                    popupP.Scale = new Vector2(transitionPosition);
                    popupP.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                }
                if (GameManager.data.p1Color == 1)
                {
                    popupB.Scale = new Vector2(transitionPosition);
                    popupB.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                }
                if (GameManager.data.p1Color == 2)
                {
                    popupBk.Scale = new Vector2(transitionPosition);
                    popupBk.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                }
                if (GameManager.data.p1Color == 3)
                {
                    popupW.Scale = new Vector2(transitionPosition);
                    popupW.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                }
            }
            // If more than one flag is true, each matching picture is drawn in turn and the later
            // one ends up on top.
            if ((bool)dataPassed[1])
            {
                if (GameManager.data.p2Color == 0)
                {
                    popupP.Scale = new Vector2(transitionPosition);
                    popupP.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                }
                if (GameManager.data.p2Color == 1)
                {
                    popupB.Scale = new Vector2(transitionPosition);
                    popupB.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                }
                if (GameManager.data.p2Color == 2)
                {
                    popupBk.Scale = new Vector2(transitionPosition);
                    popupBk.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                }
                if (GameManager.data.p2Color == 3)
                {
                    popupW.Scale = new Vector2(transitionPosition);
                    popupW.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
                }
            }
            if ((bool)dataPassed[2])
            {
                // The computer's picture is drawn whenever its flag is set, whatever the colours
                // are.
                popupG.Scale = new Vector2(transitionPosition);
                popupG.Draw(spriteBatch, GameManager.screens.screenCenter, Color.White);
            }

            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }
    }
}
