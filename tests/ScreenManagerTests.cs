/*
 * Tests ScreenManager's swaps through one game: the old screen moves off and the new one on over
 * about half a second, a hidden screen takes no input, a swap to a popup leaves the old screen
 * covered and records what it covers and the data passed, and ReplaceScreen puts a new instance
 * under a name.
 */
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Xunit;

namespace TheBunnyGame.Tests
{
    public class ScreenManagerTests
    {
        [Fact]
        public void SwapsTransitionScreensAndPopupsReturnToTheScreenTheyCover()
        {
            using (TestGame game = new TestGame())
            {
                game.Show("MainMenu");
                Screen menu = game.Screen("MainMenu");
                Screen howToPlay = game.Screen("HowToPlay");
                // The third name is the screen kept on top during the transition, as the OnTop
                // checks show.
                GameManager.screens.SwapScreen("MainMenu", "HowToPlay", "MainMenu");
                Assert.Equal(Screen.ScreenState.TransitionOff, menu.CurrentScreenState);
                Assert.Equal(Screen.ScreenState.TransitionOn, howToPlay.CurrentScreenState);
                Assert.True(menu.OnTop);
                Assert.False(howToPlay.OnTop);
                // 0.25 s is 15 frames, about half of each transition, so both positions sit near
                // 0.5; another 0.3 s completes both.
                game.Run(0.25);
                Assert.InRange(howToPlay.TransitionPosition, 0.45f, 0.55f);
                Assert.InRange(menu.TransitionPosition, 0.45f, 0.55f);
                game.Run(0.3);
                Assert.Equal(Screen.ScreenState.Active, howToPlay.CurrentScreenState);
                Assert.Equal(Screen.ScreenState.Hidden, menu.CurrentScreenState);

                // a hidden screen is not updated: the cover doesn't take this A
                game.Press(Keys.A);
                Assert.Equal(new[] { "HowToPlay" }, game.Shown());

                // With ExitGame on top, HowToPlay is left CoveredBy rather than Hidden, and the
                // trailing false and 2 reach the popup as DataPassed.
                GameManager.screens.SwapScreen("HowToPlay", "ExitGame", "ExitGame", false, 2);
                Assert.Equal(Screen.ScreenState.CoveredBy, howToPlay.CurrentScreenState);
                Assert.Equal("HowToPlay", game.Screen("ExitGame").Covering);
                Assert.Equal(new object[] { false, 2 }, game.Screen("ExitGame").DataPassed);
                game.RunUntilActive("ExitGame");
                game.Press(Keys.B);
                Assert.Equal(new[] { "HowToPlay" }, game.Shown());
                GameManager.screens.SwapScreen("HowToPlay", "MainMenu");
                Assert.Equal(new[] { "HowToPlay", "MainMenu" }, game.Shown());   // the screen swapped to is drawn last, on top

                Screen credits = new CreditsScreen();
                // The new instance is stored under the name and starts Hidden until some screen
                // swaps to it.
                GameManager.screens.ReplaceScreen("Credits", "Credits", credits);
                Assert.Same(credits, game.Screen("Credits"));
                Assert.Equal(Screen.ScreenState.Hidden, credits.CurrentScreenState);
            }
        }
    }
}
