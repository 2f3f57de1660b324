/*
 * Checks AudioManager against the game's sound banks and songs: every cue the screens use can be
 * played and stopped, StopAllSounds silences several cues at once, and a cue ends on its own.
 * Songs play, switch, pause, resume, fade and stop through MediaPlayer. The song test advances the
 * game by 0.5 s with Run to see the fade move part way.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework.Media;
using XNALibrary;
using Xunit;

namespace TheBunnyGame.Tests
{
    public class SoundTests
    {
        /// <summary>
        /// Every cue name that the screens play, stop or ask about
        /// </summary>
        private static readonly string[] Cues = ("black lose 1 turn|black turn|black wins|blue lose 1 turn|blue turn|blue wins|"
            + "computer lose 1 turn|computer turn|computer wins|die|exit confirmation|granny popup|gum popup|horn|how to play|"
            + "kitten popup|main menu|meow|mud popup|nap popup|number of players|p1 color|p2 color|pink lose 1 turn|pink turn|"
            + "pink wins|playground popup|press the green button|rain|shortcut|taxi popup|trash popup|trial mode|tv popup|"
            + "white lose 1 turn|white turn|white wins").Split('|');

        [Fact]
        public void EveryCuePlaysFromTheBanksUntilItEndsOrIsStopped()
        {
            using (TestGame game = new TestGame())
            {
                AudioManager audio = GameManager.audio;
                foreach (string cue in Cues)
                {
                    audio.PlaySound(cue);
                    // The cue name is the failure message, so a failed assertion names the cue.
                    Assert.True(audio.IsSoundPlaying(cue), cue);
                    audio.StopSound(cue);
                    Assert.False(audio.IsSoundPlaying(cue), cue);
                }

                audio.PlaySound("meow");
                audio.PlaySound("horn");
                audio.StopAllSounds();
                Assert.False(audio.IsSoundPlaying("meow"));
                Assert.False(audio.IsSoundPlaying("horn"));

                // each placeholder cue is a second of silence
                audio.PlaySound("die");
                // Waits 1.5 s of wall-clock time without stepping the game, so the cue must end by
                // itself.
                Thread.Sleep(1500);
                Assert.False(audio.IsSoundPlaying("die"));
                Assert.False(audio.IsSoundPlaying("rain"));
            }
        }

        [Fact]
        public void SongsPlaySwitchPauseResumeAndFade()
        {
            using (TestGame game = new TestGame())
            {
                AudioManager audio = GameManager.audio;
                // Set to false first, so the next assertion shows that PlaySong turned repeating
                // on.
                MediaPlayer.IsRepeating = false;
                audio.PlaySong("Take 3");
                Assert.True(MediaPlayer.IsRepeating);   // the first song loops too
                audio.PlaySong("Look Busy");
                Assert.Equal("Look Busy", audio.CurrentSong.Name);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);

                audio.PauseSong();
                Assert.True(audio.IsSongPaused);
                Assert.Equal(MediaState.Paused, MediaPlayer.State);
                audio.ResumeSong();
                Assert.Equal(MediaState.Playing, MediaPlayer.State);

                audio.MusicVolume = 1;
                // Halfway through a one-second fade from 1 to 0, the volume should be near 0.5.
                audio.FadeSong(0, TimeSpan.FromSeconds(1));
                game.Run(0.5);
                Assert.InRange(audio.MusicVolume, 0.4f, 0.6f);
                // Cancelling with Source puts the volume back where the fade began, 1; Target
                // below jumps to the fade's end, 0.
                audio.CancelFade(FadeCancelOptions.Source);
                Assert.Equal(1, audio.MusicVolume);

                audio.FadeSong(0, TimeSpan.FromSeconds(1));
                audio.CancelFade(FadeCancelOptions.Target);
                Assert.Equal(0, audio.MusicVolume);

                audio.StopSong();
                Assert.False(audio.IsSongActive);
                // After StopSong, PlaySong still starts the song again.
                audio.PlaySong("Look Busy");
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            }
        }
    }
}
