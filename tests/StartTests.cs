/*
 * Checks the start of the game: a fresh TestGame shows only the company intro, and the cover
 * follows once the video has run, with music and the "press the green button" cue playing. A on
 * the keyboard leads from the cover to the main menu.
 */
using System.Threading;
using Microsoft.Xna.Framework.Input;
using XNALibrary;
using Xunit;

namespace TheBunnyGame.Tests
{
    public class StartTests
    {
        [Fact]
        public void IntroPlaysItsVideoThenTheCoverComes()
        {
            using (TestGame game = new TestGame())
            {
                game.Run(1);
                Assert.Equal(new[] { "CompanyIntro" }, game.Shown());
                // the video plays for its length in real time
                game.RunUntil(() => { Thread.Sleep(10); return game.Shown().Contains("Cover"); }, 10);
                game.RunUntilActive("Cover");
                Assert.Equal(Microsoft.Xna.Framework.Media.MediaState.Playing, Microsoft.Xna.Framework.Media.MediaPlayer.State);
                Assert.True(GameManager.audio.IsSoundPlaying("press the green button"));
            }
        }

        [Fact]
        public void CoverKeyAGoesToTheMainMenu()
        {
            using (TestGame game = new TestGame())
            {
                game.Show("Cover");
                game.Press(Keys.A);
                Assert.Equal(new[] { "MainMenu" }, game.Shown());
                Assert.True(GameManager.audio.IsSoundPlaying("main menu"));
            }
        }
    }
}
