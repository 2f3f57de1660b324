/*
 * Tests the board screen end to end through TestGame. Each test builds a board with StartBoard,
 * drives it with key presses and runs of game time, then checks the board's public fields, which
 * screens are active, and the data handed to the popups. Going by the asserts, StartBoard takes
 * whether one player plays, the waypoint player one starts on, and the die results in the order
 * they are rolled. The tests share GameManager's statics and Guide, so a test that changes
 * Guide.SimulateTrialMode puts it back in a finally.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Xunit;

namespace TheBunnyGame.Tests
{
    public class BoardTests
    {
        /// <summary>
        /// Asserts that a bunny's path is at the waypoint and the bunny stands on it
        /// </summary>
        private static void AssertOn(int waypoint, Path path, Sprite bunny)
        {
            // Array.IndexOf finds the first waypoint equal to CurrWaypoint, so the index matches
            // only if no earlier waypoint has the same position.
            Assert.Equal(waypoint, Array.IndexOf(path.Waypoints, path.CurrWaypoint));
            // The bunny counts as standing on the waypoint within 2 units of it, not only on exact
            // equality.
            Assert.InRange(Vector2.Distance(path.Waypoints[waypoint], bunny.Position), 0, 2);
        }

        [Fact]
        public void DieRollsThenTheBunnyHopsAndTurnsAlternate()
        {
            using (TestGame game = new TestGame())
            {
                // A one-player game from waypoint 0 with rolls 3 and then 2. The computer's bunny
                // uses the gray asset.
                MainGameScreen board = game.StartBoard(true, 0, 3, 2);
                Assert.Equal("gray", board.playerTwo.AssetName);
                // The Turn screen gets three flags: player one, player two and the computer, in
                // that order. At the start only player one's is set.
                Assert.Equal(new object[] { true, false, false }, game.Screen("Turn").DataPassed);
                game.Press(Keys.A);

                // player one's die waits for A; it rolls, its animation plays once, and only then does the bunny hop
                game.Run(1);
                // Player one needs two presses. After the first press and a second of game time,
                // the board is still ready and no roll has been counted.
                Assert.Equal(MainGameScreen.GameState.ready, board.currState);
                Assert.Equal(0, board.numOfRolls);
                game.Press(Keys.A);
                Assert.Equal(MainGameScreen.GameState.bunnyJumping, board.currState);
                Assert.Equal(1, board.numOfRolls);
                // The roll of 3 puts the die sprite on frame 2 at once, with no game time run
                // after the press.
                Assert.Equal(2, board.number.CurrFrame);
                Assert.NotEqual(board.p1Path.Waypoints[0], board.playerOne.Position);

                // The Turn screen coming back marks the end of the move. The bunny is on waypoint
                // 3 after the roll of 3, and the computer plays next.
                game.RunUntilActive("Turn", 30);
                AssertOn(3, board.p1Path, board.playerOne);
                Assert.Equal(MainGameScreen.PlayerStates.aiTurn, board.currPlayer);
                // Only the third flag is set now, naming the computer.
                Assert.Equal(new object[] { false, false, true }, game.Screen("Turn").DataPassed);

                // The computer's turn takes a single A. It rolls the queued 2 and then hands the
                // turn back to player one.
                game.Press(Keys.A);
                game.RunUntil(() => game.Screen("Turn").CurrentScreenState == Screen.ScreenState.Active, 30);
                AssertOn(2, board.p2Path, board.playerTwo);
                Assert.Equal(MainGameScreen.PlayerStates.p1Turn, board.currPlayer);
            }
        }

        [Fact]
        public void HopWaitsUntilTheDieAnimationHasPlayedOnce()
        {
            using (TestGame game = new TestGame())
            {
                MainGameScreen board = game.StartBoard(true, 0, 1);
                // The Turn screen is hidden and the board made active by hand, so the single press
                // below goes straight to the die.
                game.Screen("Turn").CurrentScreenState = Screen.ScreenState.Hidden;
                game.Screen("MainGame").CurrentScreenState = Screen.ScreenState.Active;
                game.Press(Keys.A, 0);
                // Right after the roll the state is already bunnyJumping, but the bunny must still
                // be on waypoint 0 while the die animation plays.
                Assert.Equal(MainGameScreen.GameState.bunnyJumping, board.currState);
                Assert.Equal(board.p1Path.Waypoints[0], board.playerOne.Position);

                // the roll animation lasts 1 s at speed 2.5
                game.Run(0.5);
                // At speed 2.5 the 1 s animation takes 1 / 2.5 = 0.4 s. Half a second covers it,
                // so the hop has begun.
                Assert.NotEqual(board.p1Path.Waypoints[0], board.playerOne.Position);
            }
        }

        /// <summary>
        /// Each row gives the special space, the popup it opens, the waypoint the bunny ends on
        /// after the rule, and whether player one loses the next turn. The rows that leave the
        /// bunny where it landed are exactly the ones that cost a turn.
        /// </summary>
        [Theory]
        [InlineData(1, "Granny", 4, false)]
        [InlineData(5, "ShortCut", 28, false)]
        [InlineData(7, "Playground", 7, true)]
        [InlineData(12, "Rain", 8, false)]
        [InlineData(13, "Playground", 13, true)]
        [InlineData(18, "Nap", 15, false)]
        [InlineData(20, "ShortCut", 37, false)]
        [InlineData(23, "Kitten", 25, false)]
        [InlineData(26, "ShortCut", 41, false)]
        [InlineData(29, "Taxi", 32, false)]
        [InlineData(35, "Mud", 33, false)]
        [InlineData(36, "TV", 36, true)]
        [InlineData(39, "Gum", 39, true)]
        [InlineData(40, "Trash", 42, false)]
        [InlineData(43, "Playground", 43, true)]
        [InlineData(45, "Playground", 45, true)]
        public void SpecialSpaceShowsItsPopupAndAppliesItsRule(int space, string popup, int endsOn, bool losesTurn)
        {
            using (TestGame game = new TestGame())
            {
                // Starting one space short with a roll of 1 lands player one on the special space.
                // Two presses roll the die, and after the popup one A applies its rule.
                MainGameScreen board = game.StartBoard(true, space - 1, 1);
                game.Press(Keys.A);
                game.Press(Keys.A);
                game.RunUntilActive(popup, 30);
                Assert.Equal("MainGame", game.Screen(popup).Covering);
                game.Press(Keys.A);
                game.RunUntilActive("Turn", 30);

                AssertOn(endsOn, board.p1Path, board.playerOne);
                Assert.Equal(losesTurn, board.p1LoseTurn);
                // Even when player one loses a turn, the computer plays next. The loss is taken on
                // player one's following turn.
                Assert.Equal(MainGameScreen.PlayerStates.aiTurn, board.currPlayer);
            }
        }

        [Fact]
        public void JumpingBackFacesForwardAgain()
        {
            using (TestGame game = new TestGame())
            {
                // From waypoint 11 a roll of 1 reaches Rain on 12, which sends the bunny back to 8
                // according to the theory data.
                MainGameScreen board = game.StartBoard(true, 11, 1);
                game.Press(Keys.A);
                game.Press(Keys.A);
                game.RunUntilActive("Rain", 30);
                game.Press(Keys.A);
                // One second after the popup closes, the bunny is moving back along the path.
                game.Run(1);
                Assert.Equal(MainGameScreen.GameState.bunnyJumpingBack, board.currState);
                // hopping back along the top row, towards the left
                Assert.Equal(Movement.FaceTarget(board.playerOne.Position, board.p1Path.CurrWaypoint) - MathHelper.ToRadians(180), board.playerOne.Rotation, 3);

                // Once the hop back ends on 8, the bunny must face forward again, towards waypoint
                // 9, not towards where it came from.
                game.RunUntilActive("Turn", 30);
                // facing waypoint 9, the next one forward
                Assert.Equal(Movement.FaceTarget(board.playerOne.Position, board.p1Path.Waypoints[9]) - MathHelper.ToRadians(180), board.playerOne.Rotation, 3);
            }
        }

        [Fact]
        public void LostTurnIsSkippedWithTheLoseATurnPopup()
        {
            using (TestGame game = new TestGame())
            {
                // Set before StartBoard. With colour 1, the lose-a-turn sound expected further
                // down is "blue lose 1 turn".
                GameManager.data.p1Color = 1;
                // A two-player game from waypoint 6. Player one rolls 1 onto Playground at 7 and
                // loses a turn; player two rolls 2.
                MainGameScreen board = game.StartBoard(false, 6, 1, 2);
                game.Press(Keys.A);
                game.Press(Keys.A);
                game.RunUntilActive("Playground", 30);
                game.Press(Keys.A);
                game.RunUntilActive("Turn", 30);
                Assert.Equal(MainGameScreen.PlayerStates.p2Turn, board.currPlayer);
                // Player two, like player one, needs two presses to roll.
                game.Press(Keys.A);
                game.Press(Keys.A);

                // player two's move ends, player one's turn is skipped and player two goes again
                game.RunUntilActive("LoseATurn", 30);
                // The LoseATurn popup gets the same three flags. The first is set, naming player
                // one as the one whose turn is skipped.
                Assert.Equal(new object[] { true, false, false }, game.Screen("LoseATurn").DataPassed);
                // One more step so the popup's sound has started.
                game.Step();
                Assert.True(GameManager.audio.IsSoundPlaying("blue lose 1 turn"));
                Assert.Equal(MainGameScreen.PlayerStates.p2Turn, board.currPlayer);
                // The flag is cleared once the turn has been skipped, so player one plays normally
                // the next time.
                Assert.False(board.p1LoseTurn);
                game.Press(Keys.A);
                game.RunUntilActive("Turn", 5);
                Assert.Equal(new object[] { false, true, false }, game.Screen("Turn").DataPassed);
                // Still two rolls: the skipped turn adds none.
                Assert.Equal(2, board.numOfRolls);
            }
        }

        [Fact]
        public void FinishShowsYouWinThenAGivesAFreshGameAndBTheMenu()
        {
            using (TestGame game = new TestGame())
            {
                // From waypoint 45 a roll of 1 ends the race.
                MainGameScreen board = game.StartBoard(true, 45, 1);
                game.Press(Keys.A);
                game.Press(Keys.A);
                game.RunUntilActive("YouWin", 30);
                // The first flag is set: player one won.
                Assert.Equal(new object[] { true, false, false }, game.Screen("YouWin").DataPassed);

                game.Press(Keys.A);
                game.RunUntilActive("Turn");
                // A starts a new game. MainGame is a different board object whose roll count is
                // back to 0.
                Assert.NotSame(board, game.MainGame);
                Assert.Equal(0, game.MainGame.numOfRolls);

                // the computer won: B goes to the main menu
                game.Show("YouWin", false, false, true);
                game.Step();
                Assert.True(GameManager.audio.IsSoundPlaying("computer wins"));
                game.Press(Keys.B);
                // B switches to the main menu at once, without any game time being run.
                Assert.Equal(Screen.ScreenState.Active, game.Screen("MainMenu").CurrentScreenState);
            }
        }

        [Fact]
        public void TrialStopsTheGameAfterTheSixthRoll()
        {
            using (TestGame game = new TestGame())
            {
                // Every roll is 2, enough for seven rolls without reaching a special space that
                // moves the bunny.
                MainGameScreen board = game.StartBoard(true, 0, 2, 2, 2, 2, 2, 2, 2);
                // Each turn takes one A, plus a second one on player one's turns, and runs until
                // the Turn screen or Trial appears.
                while (board.numOfRolls < 7)
                {
                    game.Press(Keys.A);
                    if (board.currPlayer == MainGameScreen.PlayerStates.p1Turn)
                        game.Press(Keys.A);
                    game.RunUntil(() => game.Screen("Turn").CurrentScreenState == Screen.ScreenState.Active || game.Shown().Contains("Trial"), 30);
                    // Trial may appear only once the count has reached 7. Until then every turn
                    // must end on the Turn screen.
                    Assert.True(board.numOfRolls == 7 || !game.Shown().Contains("Trial"));
                }
                game.RunUntilActive("Trial");
                Assert.True(GameManager.audio.IsSoundPlaying("trial mode"));

                // no profile may buy: X brings the sign-in message box, which leaves the Trial screen up
                game.Press(Keys.X);
                // Shown lists the screens on display. The sign-in message leaves only Trial there.
                Assert.Equal(new[] { "Trial" }, game.Shown());
                game.Press(Keys.A);
                // A on Trial leaves only the main menu on display.
                Assert.Equal(new[] { "MainMenu" }, game.Shown());
            }
        }

        [Fact]
        public void TrialReturnsToTheGameOnceBought()
        {
            using (TestGame game = new TestGame())
            {
                MainGameScreen board = game.StartBoard(true, 0);
                game.Show("Trial", true);
                // Turning trial mode off stands for the game being bought, so the Trial screen
                // must hand back to MainGame with player one to play.
                Guide.SimulateTrialMode = false;
                try
                {
                    game.RunUntilActive("MainGame");
                    Assert.Equal(MainGameScreen.PlayerStates.p1Turn, board.currPlayer);
                }
                finally
                {
                    // Restored so that later tests, such as the one that expects the Trial screen,
                    // still run in trial mode.
                    Guide.SimulateTrialMode = true;
                }
            }
        }
    }
}
