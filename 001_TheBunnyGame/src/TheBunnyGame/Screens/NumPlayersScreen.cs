/*
 * Lets the player pick one or two players by moving left and right between two entries, with the
 * selected picture pulsing in size. A confirms the choice. It registers a newly built
 * ChooseColorP1 screen, swaps to it and records the choice in GameManager.data.onePlayer. B
 * returns to the main menu with its voice cue. HandleInput checks confirm and back before it runs
 * the navigation. So the entry confirmed is the one selected in earlier frames, not one moved to
 * by a press in the same frame.
 */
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
using Microsoft.Xna.Framework.Input.Touch;

namespace TheBunnyGame
{
    public class NumPlayersScreen : MenuScreen
    {

        public Sprite back;
        /// <summary>
        /// Pictures for the two choices. Their Scale is rewritten every Update by PulsateSelection.
        /// </summary>
        public Sprite onePlayer, twoPlayer;

        public NumPlayersScreen()
        {
            back = new Sprite("select number of players");
            onePlayer = new Sprite("gray bunny tall");
            twoPlayer = new Sprite("2 players");
            
            currentScreenState = ScreenState.Hidden;

            // The entry ids 0 and 1 match the selectedEntry values tested in PulsateSelection and
            // in the confirm branch.
            menuEntries = new List<MenuEntry>();
            menuEntries.Add(new MenuEntry(0, "One Player"));
            menuEntries.Add(new MenuEntry(1, "Two Player"));
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void LoadContent()
        {
            back.LoadContent(GameManager.content);
            onePlayer.LoadContent(GameManager.content);
            twoPlayer.LoadContent(GameManager.content);
            base.LoadContent();
        }



        /// <summary>
        /// This is overriden to provide user input. It's useful to check if any button is pressed on update
        /// </summary>

        public override void HandleInput()
        {
            // Inactive screens ignore input, so no swap starts while the screen is still sliding.
            if (currentScreenState != ScreenState.Active)
                return;

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.B)
                || GameManager.input.keyPressed(Keys.B))
            {
                GameManager.audio.StopSound("number of players");
                GameManager.audio.PlaySound("main menu");
                GameManager.screens.SwapScreen("NumPlayers", "MainMenu", "NumPlayers");
            }

            if (GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.A)
                || GameManager.input.keyPressed(Keys.A))
            {
                GameManager.audio.StopSound("number of players");
                GameManager.audio.PlaySound("p1 color");
                // Registers a fresh ChooseColorScreenP1 under "ChooseColorP1" before swapping, so
                // the colour screen shown is a new instance each time.
                GameManager.screens.ReplaceScreen("ChooseColorP1", "ChooseColorP1", new ChooseColorScreenP1());
                GameManager.screens.SwapScreen("NumPlayers", "ChooseColorP1", "NumPlayers");
                // Entry 0 sets onePlayer to true. Any other value sets it to false.
                if (selectedEntry == 0)
                    GameManager.data.onePlayer = true;
                else
                    GameManager.data.onePlayer = false;
            }

            base.HandleInput();
            // Navigation runs last, after the confirm and back checks have read selectedEntry.
            HandleMenuInput(GameManager.player.Index);
        }

        /// <summary>
        /// Left and right move selectedEntry by one, and the two range checks wrap it around. With
        /// two entries, left from 0 gives -1, which becomes 1. Right from 1 gives 2, which becomes
        /// 0.
        /// </summary>
        public override void HandleMenuInput(PlayerIndex player)
        {
            if (GameManager.input.keyPressed(Keys.Left)
                || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadLeft)
                || GameManager.input.ThumbStickTimedLeft(GameManager.player.Index, false))
                selectedEntry--;

            if (GameManager.input.keyPressed(Keys.Right)
                || GameManager.input.ButtonPressed(GameManager.player.Index, Buttons.DPadRight)
                || GameManager.input.ThumbStickTimedRight(GameManager.player.Index, false))
                selectedEntry++;

            if (selectedEntry < 0)
                selectedEntry = menuEntries.Count - 1;

            if (selectedEntry > menuEntries.Count - 1)
                selectedEntry = 0;
        }


        /// <summary>
        /// This is overriden to provide extra update functions. It's useful for any time interval manipulation, animations, effects, input timeouts etc.
        /// </summary>
        /// <param name="gameTime"></param>

        public override void Update(GameTime gameTime)
        {
            HandleInput();

            PulsateSelection(gameTime);

            base.Update(gameTime);
        }

        /// <summary>
        /// The selected picture's scale is 1 + sin(2t)/10, which swings between 0.9 and 1.1 once
        /// every π seconds. At t = 0.785 s, sin(1.57) ≈ 1, giving 1.1. The other picture is reset
        /// to 1 so only one pulses at a time.
        /// </summary>
        public void PulsateSelection(GameTime gameTime)
        {
            if (selectedEntry == 0)
            {
                twoPlayer.Scale = Vector2.One;
                onePlayer.Scale = new Vector2(1 + (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 2) / 10);
            }
            if (selectedEntry == 1)
            {
                onePlayer.Scale = Vector2.One;
                twoPlayer.Scale = new Vector2(1 + (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 2) / 10);
            }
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
            // Both pictures are placed relative to the slid centre, 240 to the left and 210 to the
            // right at a fixed y of 387, so they move with the background.
            onePlayer.Draw(spriteBatch, new Vector2(center.X - 240, 387), Color.White);
            twoPlayer.Draw(spriteBatch, new Vector2(center.X + 210, 387), Color.White);

            

            spriteBatch.End();
            base.Draw(spriteBatch, primBatch);
        }

    }
}
