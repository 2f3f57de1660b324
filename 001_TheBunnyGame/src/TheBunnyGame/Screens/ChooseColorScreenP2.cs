/*
 * Lets a second player join by pressing Start, pick a bunny colour other than player one's, and
 * then start a new game. Until someone joins, a pulsing "press start" prompt is shown and A cannot
 * confirm. Joining records the pad in GameManager.player.Player2 and preselects the first free
 * colour. Moving and wrapping the selection both skip GameManager.data.p1Color, and Draw puts a
 * half-size "bunny out" sprite over that taken bunny. Confirming stores selectedEntry as p2Color.
 * The Update order is the same as on player one's screen: input, pulse, looping music, base
 * update.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
#endregion

namespace TheBunnyGame
{
    public class ChooseColorScreenP2 : MenuScreen
    {
        public Sprite back;
        public Sprite button;
        public Sprite slash;
        public List<Sprite> colors;

        /// <summary>
        /// Stays false until Start or keyboard A is pressed. It gates confirming with A, decides
        /// whether the prompt is drawn, and decides whether the prompt or the bunnies pulse.
        /// </summary>
        private bool joined;

        public ChooseColorScreenP2()
            : base()
        {
            back = new Sprite("player two choose color");
            button = new Sprite("press start");
            slash = new Sprite("bunny out");
            colors = new List<Sprite>();
            joined = false;

            currentScreenState = ScreenState.TransitionOn;

            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "pink"));
            menuEntries.Add(new MenuEntry(1, "blue"));
            menuEntries.Add(new MenuEntry(2, "black"));
            menuEntries.Add(new MenuEntry(3, "white"));

            colors.Add(new Sprite("pink bunny tall"));
            colors.Add(new Sprite("blue bunny tall"));
            colors.Add(new Sprite("black bunny tall"));
            colors.Add(new Sprite("white bunny tall"));

            for (int i = 0; i < colors.Count; i++)
            {
                colors[i].Scale = new Vector2(0.777f);
            }
            // Half size for the marker drawn over player one's bunny.
            slash.Scale = new Vector2(0.5f);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent()
        {
            back.LoadContent(GameManager.content);
            for (int i = 0; i < colors.Count; i++)
            {
                 colors[i].LoadContent(GameManager.content);
            }
            button.LoadContent(GameManager.content);
            slash.LoadContent(GameManager.content);

            base.LoadContent();
        }

        public override void HandleInput()
        {
            if (currentScreenState != ScreenState.Active)
                return;

            // B is read from player one's pad. It returns to player one's colour screen and swaps
            // the music back.
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B))
            {
                GameManager.audio.StopSound("p2 color");
                GameManager.audio.PlaySound("p1 color");
                GameManager.screens.SwapScreen("ChooseColorP2", "ChooseColorP1", "ChooseColorP2");
             }

            // Any of the four pads can join with Start; if several press it in one frame, the
            // highest index checked becomes Player2.
            for (int i = 0; i < 4; ++i)
            {
                if (GameManager.input.ButtonPressed((PlayerIndex)i, Buttons.Start))
                {
                    GameManager.player.Player2 = (PlayerIndex)i;
                    joined = true;

                    // Preselects the lowest colour player one has not taken: a p1Color of 0 gives
                    // 1, and any other value gives 0.
                    if (GameManager.data.p1Color != 0)
                        selectedEntry = 0;
                    else if (GameManager.data.p1Color != 1)
                        selectedEntry = 1;
                    else if (GameManager.data.p1Color != 2)
                        selectedEntry = 2;
                    else if (GameManager.data.p1Color != 3)
                        selectedEntry = 3;
                }

                // Keyboard A joins as PlayerIndex.One. Because it sits inside the loop, it is
                // tested on each pass, with the same result every time.
                if (GameManager.input.keyPressed(Keys.A))
                {
                    GameManager.player.Player2 = PlayerIndex.One;
                    joined = true;

                    if (GameManager.data.p1Color != 0)
                        selectedEntry = 0;
                    else if (GameManager.data.p1Color != 1)
                        selectedEntry = 1;
                    else if (GameManager.data.p1Color != 2)
                        selectedEntry = 2;
                    else if (GameManager.data.p1Color != 3)
                        selectedEntry = 3;

                }
            }

            // Confirming works only after joining, and only from the pad that joined.
            if (joined && GameManager.input.ButtonPressed(GameManager.player.Player2, Buttons.A))
            {
                GameManager.audio.StopSound("p2 color");
                GameManager.screens.ReplaceScreen("MainGame", "MainGame", new MainGameScreen());
                GameManager.screens.SwapScreen("ChooseColorP2", "MainGame", "ChooseColorP2");

                GameManager.data.p2Color = selectedEntry;
            }

            base.HandleInput();
            // Navigation reads Player2's pad, while the arrow keys work for anyone.
            HandleMenuInput(GameManager.player.Player2);
        }

        /// <summary>
        /// Before joining, only the prompt pulses, on the same 0.777 + sin(2t)/10 curve, and the
        /// bunnies keep their last scale. After joining, the selected bunny pulses and the others
        /// stay at 0.777.
        /// </summary>
        public void PulsateSelection(GameTime gameTime)
        {
            if (!joined)
                button.Scale = new Vector2(0.777f + ((float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 2f) / 10f));

            else
            {
                for (int i = 0; i < colors.Count; i++)
                {
                    if (i == selectedEntry)
                        colors[i].Scale = new Vector2(0.777f + ((float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 2f) / 10f));

                    else
                        colors[i].Scale = new Vector2(0.777f);
                }
            }
        }

        public override void HandleMenuInput(PlayerIndex player)
        {
            if (GameManager.input.keyPressed(Keys.Left) || GameManager.input.ButtonPressed(player, Buttons.DPadLeft)
                || GameManager.input.ThumbStickTimedLeft(player, false))
            {
                selectedEntry--;

                // Landing on player one's colour steps once more; with p1Color 1, moving right
                // from 0 lands on 2.
                if (GameManager.data.p1Color == selectedEntry)
                    selectedEntry--;
            }

            if (GameManager.input.keyPressed(Keys.Right) || GameManager.input.ButtonPressed(player, Buttons.DPadRight)
                || GameManager.input.ThumbStickTimedRight(player, false))
            {
                selectedEntry++;

                if (GameManager.data.p1Color == selectedEntry)
                    selectedEntry++;
            }

            // Wrapping also skips the taken colour. Left from 0 with p1Color 3 goes to 3 and then
            // to 2, and right from 3 with p1Color 0 goes to 0 and then to 1. A skip that runs past
            // an end is caught here: left from 1 with p1Color 0 reaches -1 and wraps to 3.
            if (selectedEntry < 0)
            {
                selectedEntry = menuEntries.Count - 1;

                if (GameManager.data.p1Color == selectedEntry)
                    selectedEntry--;
            }

            if (selectedEntry > menuEntries.Count - 1)
            {
                selectedEntry = 0;

                if (GameManager.data.p1Color == selectedEntry)
                    selectedEntry++;
            }
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();
            PulsateSelection(gameTime);

            if (currentScreenState == ScreenState.Active)
            {
                if (!GameManager.audio.IsSoundPlaying("p2 color"))
                    GameManager.audio.PlaySound("p2 color");
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();
            // Uses the same slide path and offsets as player one's screen, so the two layouts line
            // up.
            Vector2 position = TransitionEffect.slideInAndOut(GameManager.screens.screenCenter, GameManager.screens.screenCenter, GameManager.screens.screenCenter,
                                            new Vector2(GameManager.screens.screenCenter.X * 3, GameManager.screens.screenCenter.Y), TransitionPosition, this.currentScreenState);
            back.Draw(spriteBatch, position, Color.White);

            for (int i = 0; i < colors.Count; i++)
            {
                if (i == 0)
                    colors[i].Draw(spriteBatch, new Vector2(position.X - 265, 425), Color.White);
                else if (i == 1)
                    colors[i].Draw(spriteBatch, new Vector2(position.X - 107, 425), Color.White);
                else if (i == 2)
                    colors[i].Draw(spriteBatch, new Vector2(position.X + 65, 425), Color.White);
                else if (i == 3)
                    colors[i].Draw(spriteBatch, new Vector2(position.X + 251, 425), Color.White);
            }

            // The marker reuses the bunny x offsets, so it sits exactly over player one's choice.
            if (GameManager.data.p1Color == 0)
                slash.Draw(spriteBatch, new Vector2(position.X - 265, 425), Color.White);
            if (GameManager.data.p1Color == 1)
                slash.Draw(spriteBatch, new Vector2(position.X - 107, 425), Color.White);
            if (GameManager.data.p1Color == 2)
                slash.Draw(spriteBatch, new Vector2(position.X + 65, 425), Color.White);
            if (GameManager.data.p1Color == 3)
                slash.Draw(spriteBatch, new Vector2(position.X + 251, 425), Color.White);

            // The prompt is drawn at y 200, on the sliding x position, until a player joins.
            if (!joined)
                button.Draw(spriteBatch, new Vector2(position.X, 200), Color.White);

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
    }
}
