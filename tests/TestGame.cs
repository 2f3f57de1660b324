using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TheBunnyGame.Tests
{
    /// <summary>
    /// The Bunny Game as Program.Main makes it, stepped frame by frame at 60 frames a second,
    /// with keys and pad buttons put into its InputManager as if a player pressed them
    /// </summary>
    public class TestGame : TheBunnyGame.Game
    {
        /// <summary>
        /// 10,000,000 ticks / 60 = 166,666 ticks, since integer division drops the remainder.
        /// </summary>
        public static readonly TimeSpan Frame = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        private static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private TimeSpan total;

        /// <summary>
        /// Starts the game: Initialize and LoadContent as Run does, then input comes from the test
        /// </summary>
        public TestGame()
        {
            // the video stand-in's reader is registered when the game's assembly loads; each Game's Dispose clears it
            typeof(TheBunnyGame.Game).Assembly.GetType("Microsoft.Xna.Framework.Media.VideoStandInReader")
                .GetMethod("Register", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // One frame runs the start-up that Run would; the base class's static state is shared,
            // so tests do not run in parallel.
            RunOneFrame();
            // From here on, input comes only from Press setting the manager's fields.
            GameManager.input.Enabled = false;
        }

        public MainGameScreen MainGame
        {
            get { return (MainGameScreen)Screen("MainGame"); }
        }

        public Screen Screen(string name)
        {
            // An unknown name throws KeyNotFoundException.
            return Screens()[name];
        }

        /// <summary>
        /// The screens that are neither hidden nor covered, in drawing order
        /// </summary>
        public List<string> Shown()
        {
            List<string> shown = new List<string>();
            // Dictionary order is taken as drawing order.
            foreach (KeyValuePair<string, Screen> screen in Screens())
                if (screen.Value.CurrentScreenState != XNALibrary.Screen.ScreenState.Hidden
                    && screen.Value.CurrentScreenState != XNALibrary.Screen.ScreenState.CoveredBy)
                    shown.Add(screen.Key);
            return shown;
        }

        private Dictionary<string, Screen> Screens()
        {
            // Reads ScreenManager's private field by name, so renaming the field breaks every
            // test.
            return (Dictionary<string, Screen>)typeof(ScreenManager).GetField("screens", Private).GetValue(GameManager.screens);
        }

        public void Step()
        {
            // Total time is taken before adding a frame, so the first step is at zero.
            GameTime gameTime = new GameTime(total, Frame);
            total += Frame;
            Update(gameTime);
            Draw(gameTime);
        }

        public void Run(double seconds)
        {
            // seconds × 60 steps, so Run(0.25) is 15 frames.
            for (int i = 0; i < seconds * 60; i++)
                Step();
        }

        /// <summary>
        /// Steps until the named screen is active, failing after the given seconds
        /// </summary>
        public void RunUntilActive(string name, double seconds = 10)
        {
            RunUntil(() => Screen(name).CurrentScreenState == XNALibrary.Screen.ScreenState.Active, seconds);
        }

        public void RunUntil(Func<bool> done, double seconds)
        {
            // Checked before each step and once more afterwards, with at most seconds × 60 steps.
            for (int i = 0; i < seconds * 60 && !done(); i++)
                Step();
            Assert.True(done(), "still waiting after " + seconds + " s; shown: " + string.Join(", ", Shown()));
        }

        /// <summary>
        /// Shows a screen straight away, as the screen before it would have swapped to it
        /// </summary>
        public void Show(string name, params object[] dataPassed)
        {
            // Swaps from the intro whatever is showing, then waits for the new screen to become
            // active.
            GameManager.screens.SwapScreen("CompanyIntro", name, dataPassed);
            RunUntilActive(name);
        }

        /// <summary>
        /// Starts a fresh board as the colour screens do, with loaded dice and player one on the given waypoint,
        /// and waits for its first Turn popup
        /// </summary>
        public MainGameScreen StartBoard(bool onePlayer, int p1Waypoint, params int[] rolls)
        {
            GameManager.data.onePlayer = onePlayer;
            MainGameScreen board = new MainGameScreen();
            board.rand = new LoadedDice(rolls);
            board.p1Path.SetWaypoint(p1Waypoint);
            // The bunny is moved to the chosen waypoint as well, so it starts on the path.
            board.playerOne.Position = board.p1Path.CurrWaypoint;
            GameManager.screens.ReplaceScreen("MainGame", "MainGame", board);
            Show("MainGame");
            RunUntilActive("Turn");
            return board;
        }

        /// <summary>
        /// Presses and releases a key over two frames, then lets the transitions that follow run
        /// </summary>
        public void Press(Keys key, double settle = 0.6)
        {
            // For one frame the key is down and was up before, so it reads as newly pressed.
            SetInput("keyboardState", new KeyboardState(key));
            Step();
            // On the next frame it was down and is now up, so it reads as released.
            SetInput("prevKeyboardState", new KeyboardState(key));
            SetInput("keyboardState", new KeyboardState());
            Step();
            // Cleared so the next Press starts from nothing held.
            SetInput("prevKeyboardState", new KeyboardState());
            Run(settle);
        }

        /// <summary>
        /// Presses and releases a pad's button over two frames, then lets the transitions that follow run
        /// </summary>
        public void Press(PlayerIndex pad, Buttons button)
        {
            GamePadState[] pads = GameManager.input.GamePads;
            GamePadState[] prevPads = GameManager.input.PrevGamePads;
            // Pads are indexed by PlayerIndex, from 0 to 3.
            pads[(int)pad] = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(button), new GamePadDPad());
            Step();
            prevPads[(int)pad] = pads[(int)pad];
            // The button was held on one frame and released on the next, as with keys.
            pads[(int)pad] = new GamePadState();
            Step();
            prevPads[(int)pad] = new GamePadState();
            Run(0.6);
        }

        private void SetInput(string field, object value)
        {
            typeof(InputManager).GetField(field, Private).SetValue(GameManager.input, value);
        }
    }

    /// <summary>
    /// Dice that roll the given numbers in turn
    /// </summary>
    public class LoadedDice : Random
    {
        private Queue<int> rolls;

        public LoadedDice(params int[] rolls)
        {
            this.rolls = new Queue<int>(rolls);
        }

        public override int Next(int minValue, int maxValue)
        {
            // The range asked for is ignored, and every roll after the queue runs out is 1.
            return rolls.Count > 0 ? rolls.Dequeue() : 1;
        }
    }
}
