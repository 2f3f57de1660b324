using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace XNALibrary
{
    /// <summary>
    /// One XACT cue of a sound bank, played by the AudioManager
    /// </summary>
    public class SoundCue
    {
        private string soundName;
        /// <summary>
        /// Null until LoadSound runs. Every other method uses it, so LoadSound must come first.
        /// </summary>
        private Cue cue;

        public string SoundName
        {
            get { return soundName; }
        }

        public SoundCue(string soundName)
        {
            this.soundName = soundName;
        }

        /// <summary>
        /// Gets the cue of this sound's name from the sound bank
        /// </summary>
        public void LoadSound(SoundBank soundBank)
        {
            // An XACT cue plays only once, so call this again to get a fresh cue before replaying
            // the sound.
            cue = soundBank.GetCue(soundName);
        }

        public void Play()
        {
            cue.Play();
        }

        /// <summary>
        /// Plays the cue in 3D, heard by the listener from the emitter's position
        /// </summary>
        public void Play(AudioListener listener, Vector3 emitterPosition)
        {
            // Positioning comes before Play so the cue starts at the emitter rather than being
            // moved there after it begins.
            Apply3D(listener, emitterPosition);
            cue.Play();
        }

        public void Apply3D(AudioListener listener, Vector3 emitterPosition)
        {
            // A new emitter has zero velocity, so no Doppler shift is applied. Only its position
            // is set.
            AudioEmitter emitter = new AudioEmitter();
            emitter.Position = emitterPosition;
            cue.Apply3D(listener, emitter);
        }

        public void Stop()
        {
            // Immediate cuts the sound off without its authored release.
            cue.Stop(AudioStopOptions.Immediate);
        }

        public bool IsStopped()
        {
            return cue.IsStopped;
        }

        public bool IsPlaying()
        {
            return cue.IsPlaying;
        }
    }
}
