using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace XNALibrary
{
    /// <summary>
    /// Manages playing music and sounds
    /// </summary>
    public class AudioManager : GameComponent
    {
        /// <summary>
        /// Represents a fade effect used when scaling music volume
        /// from a source value to a target value over a period of time.
        /// </summary>
        private struct MusicFadeEffect
        {
            /// <summary>
            /// A mutable struct held in a non-readonly field, so fadeEffect.Update changes the
            /// stored copy in place.
            /// </summary>
            private TimeSpan time;
            private TimeSpan duration;

            /// <summary>
            /// Initializes a new instance of a MusicFadeEffect object with
            /// the specified starting volume, target volume, and duration.
            /// </summary>
            /// <param name="sourceVolume">The starting volume value.</param>
            /// <param name="targetVolume">The target ending volume value.</param>
            /// <param name="duration">The duration of time to scale from
            /// the source volume to the target volume.</param>
            public MusicFadeEffect(float sourceVolume, float targetVolume,
                TimeSpan duration)
            {
                this.SourceVolume = sourceVolume;
                this.TargetVolume = targetVolume;
                this.time = TimeSpan.Zero;
                this.duration = duration;
            }
            /// <summary>
            /// Gets the starting volume level of the MusicFadeEffect.
            /// </summary>
            public float SourceVolume;
            /// <summary>
            /// Gets the target ending volume level.
            /// </summary>
            public float TargetVolume;

            /// <summary>
            /// Update the time in the current effect.
            /// </summary>
            /// <param name="time">The time to increase.</param>
            /// <returns>True if the time has reached the effect's maximum time,
            /// false otherwise</returns>
            public bool Update(TimeSpan time)
            {                
                // Clamped to duration so that GetVolume never goes past the target volume.
                this.time += time;
                if (this.time >= duration)
                {
                    this.time = duration;
                    return true;
                }
                else
                    return false;
            }

            /// <summary>
            /// Gets the current volume level as scaled according to the
            /// epised time during the lifetime of the effect.
            /// </summary>
            /// <returns>A volume level between the source value and the
            /// target value depending on the elapsed time of the scale effect.</returns>
            public float GetVolume()
            {
                // generate a Lerp value between 0 and 1 based on the complete time
                // of the effect versus the current time elapsed in the effect
                float lerpValue = (float)time.Ticks / duration.Ticks;

                return MathHelper.Lerp(SourceVolume, TargetVolume, lerpValue);
            }
        }

        /// <summary>
        /// At most 300 cues are tracked at once. PlaySound still returns a cue when every slot is
        /// full, but that cue is never played.
        /// </summary>
        private const int MaxSounds = 300;
        private Dictionary<string, Song> songs = new Dictionary<string, Song>();
        private ContentManager content;
        private AudioEngine engine;
        private SoundBank soundBank;
        private WaveBank waveBank;
        /// <summary>
        /// A slot is freed in Update once its cue stops playing.
        /// </summary>
        private SoundCue[] playingSounds = new SoundCue[MaxSounds];
        private AudioListener listener = new AudioListener();
        public Song currentSong = null;
        private bool isMusicPaused = false;
        private MusicFadeEffect fadeEffect;
        private bool isFading = false;

        /// <summary>
        /// Gets or sets the position of the AudioListener in 3-space.
        /// </summary>
        public Vector3 ListenerPosition
        {
            get { return listener.Position; }
            set { listener.Position = value; }
        }

        /// <summary>
        /// Get or sets the current song being played.
        /// </summary>
        public Song CurrentSong
        {
            get { return currentSong; }
            set { currentSong = value; }
        }

        /// <summary>
        /// Gets or sets the volume of any played music.
        /// </summary>
        public float MusicVolume
        {
            get { return MediaPlayer.Volume; }
            set { MediaPlayer.Volume = value; }
        }

        /// <summary>
        /// Gets whether or not a song is actively playing.
        /// </summary>
        public bool IsSongActive
        {
            get { return currentSong != null && MediaPlayer.State != MediaState.Stopped; }
        }

        /// <summary>
        /// Gets whether or not a song is paused.
        /// </summary>
        public bool IsSongPaused
        {
            get { return currentSong != null && isMusicPaused; }
        }

        /// <summary>
        /// Creates a new instance of AudioManager with the specified game.
        /// </summary>
        /// <param name="game">The game to add this object to.</param>
        public AudioManager(Game game)
            : base(game)
        {
            // Songs load through this manager's own ContentManager, which Dispose releases. The
            // XACT files are read from GameManager.content's root directory instead.
            content = new ContentManager(game.Content.ServiceProvider,
                game.Content.RootDirectory);
        }

        /// <summary>
        /// Creates a new instance of AudioManager with the specified
        /// game and content folder path.
        /// </summary>
        /// <param name="game">The game to add this object to</param>
        /// <param name="contentFolder">Path to the content folder.</param>
        public AudioManager(Game game, string contentFolder)
            : base(game)
        {
            content = new ContentManager(game.Content.ServiceProvider, contentFolder);
        }

        /// <summary>
        /// Must be called before PlaySound or SoundVolumeAll, which use the sound bank and engine.
        /// The wave bank and sound bank file names are fixed, and only the .xgs file name varies.
        /// </summary>
        public void XACTProject(string path, string name)
        {
            engine = new AudioEngine(GameManager.content.RootDirectory + "\\" + path + "\\" + name + ".xgs");
            waveBank = new WaveBank(engine, GameManager.content.RootDirectory + "\\" + path + "\\Wave Bank.xwb");
            soundBank = new SoundBank(engine, GameManager.content.RootDirectory + "\\" + path + "\\Sound Bank.xsb");
        }

        protected override void Dispose(bool disposing)
        {
            // Null-conditional, because XACTProject may never have been called.
            soundBank?.Dispose();
            waveBank?.Dispose();
            engine?.Dispose();
            content.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads an instance of a music song under the same name.
        /// </summary>
        /// <param name="songName">The name and path of the .wav song file
        /// minus the file extension.</param>
        public void LoadSong(string songName)
        {
            LoadSong(songName, songName);
        }

        /// <summary>
        /// Loads an instance of a music song under a different name.
        /// </summary>
        /// <param name="songName">The name of the song.</param>
        /// <param name="songPath">The path to the song relative to the content root.</param>
        public void LoadSong(string songName, string songPath)
        {
            // Loading the same name twice throws rather than replacing the song.
            if (songs.ContainsKey(songName) == true)
            {
                throw new InvalidOperationException(
                    string.Format("Song '{0}' has already been loaded", songName));
            }

            songs.Add(songName, content.Load<Song>(songPath));
        }

        /// <summary>
        /// Plays the specified song name.
        /// </summary>
        /// <param name="songName">The name of the song to play.
        /// The song must already be loaded.</param>
        public void PlaySong(string songName)
        {
            PlaySong(songName, true);
        }

        /// <summary>
        /// Plays the specified song name and sets it as the current song.
        /// </summary>
        /// <param name="songName">The name of the song to play.
        /// The song must already be loaded.</param>
        /// <param name="loop">Whether or not to loop the song continuously</param>
        public void PlaySong(string songName, bool loop)
        {
            // A song with the same name that is already active is not restarted. This includes a
            // paused one, since a paused MediaPlayer is not Stopped, so calling this does not
            // resume it.
            if (IsSongActive && currentSong.Name == songName)
                return;
            // make sure we aren't currently playing a song
            if (currentSong != null)
                MediaPlayer.Stop();

            // TryGetValue writes currentSong even when it fails. An unknown name leaves
            // currentSong null after the previous song has already been stopped, and then throws.
            if (!songs.TryGetValue(songName, out currentSong))
            {
                // Invalid song name
                throw new ArgumentException(
                    string.Format("Song '{0}' not found", songName));
            }

            currentSong = songs[songName];
            isMusicPaused = false;

            MediaPlayer.IsRepeating = loop;

            MediaPlayer.Play(currentSong);

            // if the audio manager is not enabled, pause the song
            // that has just been played so nothing will play until
            // the game is renabled
            if (!Enabled)
                MediaPlayer.Pause();
        }

        /// <summary>
        /// Pauses playback of the current song.
        /// </summary>
        public void PauseSong()
        {
            // check to make sure a song is playing
            if (currentSong != null && !isMusicPaused)
            {
                // pause playback only if the game is enabled
                if (Enabled)
                    MediaPlayer.Pause();

                // make sure we keep the state of the song
                // so we know to resume play it any re-enable calls
                // to resume playing
                isMusicPaused = true;
            }
        }

        /// <summary>
        /// Resumes playback from a paused state of the current song.
        /// </summary>
        public void ResumeSong()
        {
            // check to make sure a song is playing
            if (currentSong != null && isMusicPaused)
            {
                // resume playback only if enabled
                if (Enabled)
                    MediaPlayer.Resume();

                // keep track of song state in case we need to resume
                // playing it later
                isMusicPaused = false;
            }
        }

        /// <summary>
        /// Stops playback of the current song.
        /// </summary>
        public void StopSong()
        {
            // isMusicPaused is cleared only when the player was not already stopped.
            if (currentSong != null &&
                MediaPlayer.State != MediaState.Stopped)
            {
                MediaPlayer.Stop();
                isMusicPaused = false;
            }
        }

        public void FadeSong(float targetVolume, TimeSpan duration)
        {
            // Zero or negative durations are rejected because GetVolume divides by the duration's
            // ticks.
            if (duration <= TimeSpan.Zero)
            {
                throw new ArgumentException("Duration must be a positive value");
            }

            // Starts from the current player volume and replaces any fade already running.
            fadeEffect = new MusicFadeEffect(MediaPlayer.Volume,
                                            targetVolume,
                                            duration);

            // start running it
            isFading = true;
        }

        public void CancelFade(FadeCancelOptions option)
        {
            if (isFading)
            {
                // Any option other than Source or Target leaves the volume where the fade left it.
                switch (option)
                {
                    case FadeCancelOptions.Source:
                        MediaPlayer.Volume = fadeEffect.SourceVolume;
                        break;
                    case FadeCancelOptions.Target:
                        MediaPlayer.Volume = fadeEffect.TargetVolume;
                        break;
                }

                // all done fading
                isFading = false;
            }
        }
        /// <summary>
        /// The cue is loaded before a slot is looked for. If no slot is free, or the play limit
        /// exception is thrown, the cue is returned untracked and is never stopped by
        /// StopSound(name) or StopAllSounds.
        /// </summary>
        public SoundCue PlaySound(string soundName, Vector3 emitterPos)
        {
            // create the cue
            SoundCue cue = new SoundCue(soundName);
            cue.LoadSound(soundBank);
            try
            {
                int index = GetAvailableIndex();

                if (index >= 0)
                {
                    cue.Play(listener, emitterPos);
                    playingSounds[index] = cue;
                }
            }
            catch (InstancePlayLimitException)
            {
                // do nothing
            }

            return cue;
        }
        public SoundCue PlaySound(string soundName)
        {
            // create the cue
            SoundCue cue = new SoundCue(soundName);
            cue.LoadSound(soundBank);
            try
            {
                int index = GetAvailableIndex();

                if (index >= 0)
                {
                    cue.Play();
                    playingSounds[index] = cue;
                }
            }
            catch (InstancePlayLimitException)
            {
                // do nothing
            }

            return cue;
        }

        public void Apply3D(SoundCue cue, Vector3 emitterPos)
        {
            cue.Apply3D(listener, emitterPos);
        }

        public void StopSound(SoundCue cue)
        {
            if (!cue.IsStopped())
                cue.Stop();
        }

        /// <summary>
        /// Stops every tracked cue with this name. Their slots are freed by the next Update.
        /// </summary>
        public void StopSound(string name)
        {
            for (int i = 0; i < playingSounds.Length; i++)
            {
                if (playingSounds[i] != null)
                {
                    if (playingSounds[i].SoundName == name)
                    {
                        StopSound(playingSounds[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Stops every tracked cue whatever its name; music is not affected.
        /// </summary>
        public void StopAllSounds()
        {
            for (int i = 0; i < playingSounds.Length; i++)
            {
                if (playingSounds[i] != null)
                    playingSounds[i].Stop();
            }
        }

        public override void Update(GameTime gameTime)
        {
            // iterate through all playing sounds replacing ones
            // that have stopped playback with nulls that can then
            // be replaced later by calls to PlaySound
            for (int i = 0; i < playingSounds.Length; i++)
            {
                if (playingSounds[i] != null)
                {
                    // if the song is no longer playing, remove it from
                    // the array by replacing it with null
                    if (playingSounds[i].IsPlaying() != true)
                    {
                        RemovePlayingSound(i);
                    }
                }        
            }

            // handle song fades
            if (isFading && !isMusicPaused)
            {
                // If the song has stopped, the fade ends and the volume stays wherever the fade
                // had reached.
                if (currentSong != null && MediaPlayer.State == MediaState.Playing)
                {
                    // update the total elapsed time and set the new scaled volume
                    // based on the effect's state
                    if (fadeEffect.Update(gameTime.ElapsedGameTime))
                    {
                        // end the fade effect
                        isFading = false;
                    }

                    // Set after Update, so on the last step the clamped time gives exactly the
                    // target volume.
                    MediaPlayer.Volume = fadeEffect.GetVolume();
                }
                else
                {
                    // no song is playing anymore, so cancel the fade action too
                    isFading = false;
                }
            }

            base.Update(gameTime);
        }

        public void SoundVolumeAll(string catName, float volume)
        {
            // catName must name a category in the loaded XACT project.
            engine.GetCategory(catName).SetVolume(volume);
        }

        public bool IsSoundPlaying(SoundCue cue)
        {
            if (cue != null)
                return cue.IsPlaying();
            return false;
        }

        public bool IsSoundPlaying(string name)
        {
            for (int i = 0; i < playingSounds.Length; i++)
            {
                if (playingSounds[i] != null)
                {
                    if (playingSounds[i].SoundName == name)
                    {
                        // Only the first tracked cue with this name is checked. An older stopped
                        // cue that has not yet been freed can hide a newer one that is playing.
                        return playingSounds[i].IsPlaying();
                    }
                }
            }
            return false;
        }

        protected override void OnEnabledChanged(object sender, EventArgs args)
        {
            // pause audio if disabled
            // unpause audio if enabled

            if (Enabled)
            {
                // On re-enable, a song paused through PauseSong stays paused.
                if (isMusicPaused == false)
                    MediaPlayer.Resume();
            }
            else
            {
                // PauseSong and ResumeSong only set the flag while disabled, so this flag decides
                // what resumes here.
                MediaPlayer.Pause();
            }

            base.OnEnabledChanged(sender, args);
        }

        // iterates through the soundArray and returns the first
        // null indexed cell or -1 if no free spot was found
        private int GetAvailableIndex()
        {
            // iterate play sounds to find an open slot
            for (int i = 0; i < playingSounds.Length; i++)
            {
                if (playingSounds[i] == null)
                    return i;
            }

            return -1;
        }

        private void RemovePlayingSound(int index)
        {
            playingSounds[index] = null;
        }
    }
}
