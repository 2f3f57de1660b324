/*
 * Lets player one pick one of four bunny colours shown in a row, then moves on to player two's
 * colour screen or straight to a new game. The constructor builds the menu entries and the colour
 * sprites in the same index order, so selectedEntry picks from both lists and is what gets stored
 * as GameManager.data.p1Color. Each Update handles input first, then rescales the sprites so the
 * selected one pulses, then keeps the "p1 color" music looping while the screen is Active.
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
    public class ChooseColorScreenP1 : MenuScreen
    {
        public Sprite back;
        /// <summary>
        /// Colour sprites; index i must match the MenuEntry with id i, because Draw,
        /// PulsateSelection and p1Color all use one index for both lists.
        /// </summary>
        public List<Sprite> colors;

        public ChooseColorScreenP1()
            : base()
        {
            back = new Sprite("player one choose color");
            colors = new List<Sprite>();
            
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
                // 0.777 is the resting size that PulsateSelection swings the selected sprite
                // around.
                colors[i].Scale = new Vector2(0.777f);
            }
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

            base.LoadContent();
        }

        public override void HandleInput()
        {
            // Presses during a transition are ignored; only the Active screen reacts.
            if (currentScreenState != ScreenState.Active)
                return;

            // B goes back: this screen's music stops, the main menu music starts and SwapScreen
            // moves to MainMenu.
            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B))
            {
                GameManager.audio.StopSound("p1 color");
                GameManager.audio.PlaySound("main menu");
                GameManager.screens.SwapScreen("ChooseColorP1", "MainMenu", "ChooseColorP1");
            }

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A) || GameManager.input.keyPressed(Keys.A))
            {
                // In a two-player game, a new ChooseColorScreenP2 is passed to ReplaceScreen, so
                // its joined flag starts false again on each visit.
                if (!GameManager.data.onePlayer)
                {
                    GameManager.audio.StopSound("p1 color");
                    GameManager.audio.PlaySound("p2 color");
                    GameManager.screens.ReplaceScreen("ChooseColorP2", "ChooseColorP2", new ChooseColorScreenP2());
                    GameManager.screens.SwapScreen("ChooseColorP1", "ChooseColorP2", "ChooseColorP1");
                }
                else
                {
                    GameManager.audio.StopSound("p1 color");
                    // A single player goes straight to a newly built MainGameScreen.
                    GameManager.screens.ReplaceScreen("MainGame", "MainGame", new MainGameScreen());
                    GameManager.screens.SwapScreen("ChooseColorP1", "MainGame", "ChooseColorP1");
                }

                // ChooseColorScreenP2 reads this value to mark player one's bunny as taken and to
                // skip it when player two navigates.
                GameManager.data.p1Color = selectedEntry;
            }

            base.HandleInput();
            // Left and right are handled after the A check, so an arrow pressed in the same frame
            // as A changes selectedEntry only after it has been stored.
            HandleMenuInput(GameManager.player.Index);
        }

        /// <summary>
        /// The selected sprite's scale is 0.777 + sin(2t)/10, which swings between 0.677 and 0.877
        /// about every 3.14 seconds; at t = 0.785 s, sin(1.57) ≈ 1 gives 0.877. Every other sprite
        /// is reset to 0.777.
        /// </summary>
        public void PulsateSelection(GameTime gameTime)
        {
            for (int i = 0; i < colors.Count; i++)
            {
                if (i == selectedEntry)
                    colors[i].Scale = new Vector2(0.777f + ((float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 2f) / 10f));

                else
                    colors[i].Scale = new Vector2(0.777f);
            }
        }

        public override void HandleMenuInput(PlayerIndex player)
        {
            if (GameManager.input.keyPressed(Keys.Left) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadLeft)
                || GameManager.input.ThumbStickTimedLeft(GameManager.player.Index, false))
                selectedEntry--;

            if (GameManager.input.keyPressed(Keys.Right) || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadRight)
                || GameManager.input.ThumbStickTimedRight(GameManager.player.Index, false))
                selectedEntry++;

            // With four entries the selection wraps: one step left from 0 gives 3, and one step
            // right from 3 gives 0.
            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;

            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;
        }

        public override void Update(GameTime gameTime)
        {
            HandleInput();
            PulsateSelection(gameTime);

            if (currentScreenState == ScreenState.Active)
            {
                if (!GameManager.audio.IsSoundPlaying("p1 color"))
                    GameManager.audio.PlaySound("p1 color");
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, PrimitiveBatch primBatch)
        {
            spriteBatch.Begin();
            // The position slides between screenCenter and a point at three times the centre's X,
            // far to the right, according to TransitionPosition and the current state.
            Vector2 position = TransitionEffect.slideInAndOut(GameManager.screens.screenCenter, GameManager.screens.screenCenter, GameManager.screens.screenCenter,
                                            new Vector2(GameManager.screens.screenCenter.X * 3, GameManager.screens.screenCenter.Y), TransitionPosition, this.currentScreenState);
            back.Draw(spriteBatch, position, Color.White);

            for (int i = 0; i < colors.Count; i++)
            {
                // The fixed x offsets from the sliding position keep the four bunnies in a row at
                // y 425 that moves with the background, in the order pink, blue, black, white.
                if (i == 0)
                    colors[i].Draw(spriteBatch, new Vector2(position.X - 265, 425), Color.White);
                else if (i == 1)
                    colors[i].Draw(spriteBatch, new Vector2(position.X - 107, 425), Color.White);
                else if (i == 2)
                    colors[i].Draw(spriteBatch, new Vector2(position.X + 65, 425), Color.White);
                else if (i == 3)
                    colors[i].Draw(spriteBatch, new Vector2(position.X + 251, 425), Color.White);
            }

            spriteBatch.End();

            base.Draw(spriteBatch, primBatch);
        }
    }
}
