/*
 * Drives the menu screens through TestGame as a player would: each test shows a screen, presses
 * keys or pad buttons, then checks which screens are shown or active, what GameManager's static
 * player and data hold, and which cue plays. Each Press takes two frames, one pressed and one
 * released, then runs 0.6 s so that the swap transition ends before the assertions. Because
 * GameManager's fields are static and shared across games, tests set onePlayer and player indices
 * themselves.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Xunit;

namespace TheBunnyGame.Tests
{
    public class MenuTests
    {
        [Fact]
        public void CoverPadAGoesToTheTrialScreenInTrialAndToTheMenuOnceBought()
        {
            using (TestGame game = new TestGame())
            {
                game.Show("Cover");
                // The pad that presses A on the cover becomes player one's pad, so Index becomes
                // Two.
                game.Press(PlayerIndex.Two, Buttons.A);
                Assert.Equal(new[] { "Trial" }, game.Shown());
                Assert.Equal(PlayerIndex.Two, GameManager.player.Index);
                Assert.True(GameManager.audio.IsSoundPlaying("trial mode"));

                game.Show("Cover");
                // With trial mode off the same press leads to the main menu; finally turns it back
                // on so that other tests start in trial mode, as this one did.
                Guide.SimulateTrialMode = false;
                try
                {
                    game.Press(PlayerIndex.Three, Buttons.A);
                    Assert.Equal(Screen.ScreenState.Active, game.Screen("MainMenu").CurrentScreenState);
                }
                finally
                {
                    Guide.SimulateTrialMode = true;
                }
            }
        }

        [Fact]
        public void MainMenuLeadsToItsScreensAndBack()
        {
            using (TestGame game = new TestGame())
            {
                game.Show("MainMenu");
                // Y opens How to Play and X opens Credits, B on each returns to the menu, and A
                // leads on to the number of players.
                game.Press(Keys.Y);
                Assert.Equal(new[] { "HowToPlay" }, game.Shown());
                Assert.True(GameManager.audio.IsSoundPlaying("how to play"));
                game.Press(Keys.B);
                Assert.Equal(new[] { "MainMenu" }, game.Shown());
                game.Press(Keys.X);
                Assert.Equal(new[] { "Credits" }, game.Shown());
                game.Press(Keys.B);
                Assert.Equal(new[] { "MainMenu" }, game.Shown());
                game.Press(Keys.A);
                Assert.Equal(new[] { "NumPlayers" }, game.Shown());
                Assert.True(GameManager.audio.IsSoundPlaying("number of players"));
            }
        }

        [Fact]
        public void ExitConfirmationBGoesBackAndAQuits()
        {
            using (TestGame game = new TestGame())
            {
                game.Show("MainMenu");
                game.Press(Keys.B);
                Assert.Equal(new[] { "ExitGame" }, game.Shown());
                // ExitGame is a popup over the menu, and Covering names the screen that B returns
                // to.
                Assert.Equal("MainMenu", game.Screen("ExitGame").Covering);
                Assert.True(GameManager.audio.IsSoundPlaying("exit confirmation"));
                game.Press(Keys.B);
                Assert.Equal(new[] { "MainMenu" }, game.Shown());

                // B on the menu opens the confirmation again, and A there confirms quitting.
                game.Press(Keys.B);
                game.Press(Keys.A);
                // The test never runs the framework's own loop, so it reads the request to quit
                // from the Game base class's private _shouldExit field by reflection.
                Assert.True((bool)typeof(Microsoft.Xna.Framework.Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game));
            }
        }

        [Fact]
        public void NumberOfPlayersChoosesOneOrTwo()
        {
            using (TestGame game = new TestGame())
            {
                game.Show("NumPlayers");
                // The choice is kept between showings and each Left or Right flips it: Right makes
                // two players, two Lefts leave it there, and one more Right gives one player.
                game.Press(Keys.Right);
                game.Press(Keys.A);
                Assert.Equal(new[] { "ChooseColorP1" }, game.Shown());
                Assert.False(GameManager.data.onePlayer);

                game.Show("NumPlayers");
                game.Press(Keys.Left);
                game.Press(Keys.Left);
                game.Press(Keys.A);
                Assert.False(GameManager.data.onePlayer);

                game.Show("NumPlayers");
                game.Press(Keys.Right);
                game.Press(Keys.A);
                Assert.True(GameManager.data.onePlayer);

                game.Show("NumPlayers");
                // B on this screen leads back to the main menu.
                game.Press(Keys.B);
                Assert.Equal(Screen.ScreenState.Active, game.Screen("MainMenu").CurrentScreenState);
            }
        }

        [Fact]
        public void PlayerOneColourWrapsAndStartsTheGameForOnePlayer()
        {
            using (TestGame game = new TestGame())
            {
                GameManager.data.onePlayer = true;
                game.Show("ChooseColorP1");
                // Left from the starting colour wraps round to index 3.
                game.Press(Keys.Left);
                game.Press(Keys.A);
                Assert.Equal(3, GameManager.data.p1Color);
                // Waits through the swaps until the board's first Turn popup is active.
                game.RunUntilActive("Turn");
                // Colour index 3 loads the white asset for player one, and player two is drawn as
                // gray.
                Assert.Equal("white", game.MainGame.playerOne.AssetName);
                Assert.Equal("gray", game.MainGame.playerTwo.AssetName);

                game.Show("ChooseColorP1");
                // B on player one's pad returns to the main menu.
                game.Press(PlayerIndex.One, Buttons.B);
                Assert.Equal(Screen.ScreenState.Active, game.Screen("MainMenu").CurrentScreenState);
            }
        }

        [Fact]
        public void PlayerTwoJoinsSkipsPlayerOnesColourAndStartsTheGame()
        {
            using (TestGame game = new TestGame())
            {
                GameManager.data.onePlayer = false;
                GameManager.player.Index = PlayerIndex.Two;     // player one's pad, as the cover sets it
                game.Show("ChooseColorP1");
                game.Press(Keys.Right);
                // One Right gives index 1, which loads the blue asset checked later.
                game.Press(Keys.A);
                Assert.Equal(1, GameManager.data.p1Color);
                game.RunUntilActive("ChooseColorP2");

                // A on player two's pad starts nothing before anyone has joined
                game.Press(GameManager.player.Player2, Buttons.A);
                Assert.Equal(new[] { "ChooseColorP2" }, game.Shown());
                game.Press(Keys.A);                             // the keyboard joins as pad one, player one keeps his pad
                Assert.Equal((PlayerIndex.Two, PlayerIndex.One), (GameManager.player.Index, GameManager.player.Player2));
                // Start on a third pad takes player two's place from the keyboard's pad One.
                game.Press(PlayerIndex.Three, Buttons.Start);
                Assert.Equal(PlayerIndex.Three, GameManager.player.Player2);
                game.Press(PlayerIndex.Three, Buttons.DPadRight);
                // One D-pad Right on player two's pad gives p2Color 2, drawn as black.
                game.Press(PlayerIndex.Three, Buttons.A);
                Assert.Equal(2, GameManager.data.p2Color);
                game.RunUntilActive("Turn");
                Assert.Equal("blue", game.MainGame.playerOne.AssetName);
                Assert.Equal("black", game.MainGame.playerTwo.AssetName);

                game.Show("ChooseColorP2");
                // B on player two's pad goes back to player one's colour screen.
                game.Press(PlayerIndex.Two, Buttons.B);
                Assert.Equal(Screen.ScreenState.Active, game.Screen("ChooseColorP1").CurrentScreenState);
            }
        }

        [Fact]
        public void BackLeavesTheGameForTheMenuOrReturnsToIt()
        {
            using (TestGame game = new TestGame())
            {
                // Loads the dice with a single 6, puts player one on waypoint 0 and waits for the
                // Turn popup.
                MainGameScreen board = game.StartBoard(true, 0, 6);
                // A is pressed on the Turn popup before Back is tried.
                game.Press(Keys.A);
                game.Press(PlayerIndex.One, Buttons.Back);
                Assert.Equal(new[] { "ExitGame" }, game.Shown());
                // B in the confirmation returns to the board; later, A there leaves for the main
                // menu.
                game.Press(Keys.B);
                Assert.Equal(Screen.ScreenState.Active, game.Screen("MainGame").CurrentScreenState);

                game.Press(PlayerIndex.One, Buttons.Back);
                game.Press(Keys.A);
                Assert.Equal(new[] { "MainMenu" }, game.Shown());
            }
        }
    }
}
