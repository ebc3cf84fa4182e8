using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace _Core
{
    /// <summary>
    /// Plays sound effects and one looping music track, each a SoundEffect asset named under
    /// "audio/". The game owns it before its ContentManager exists, so assets load on first use
    /// and are kept.
    /// </summary>
    public class AudioManager
    {
        private Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
        private SoundEffectInstance music;

        public bool MusicEnabled { get; set; }
        public bool SoundEffectsEnabled { get; set; }

        /// <summary>
        /// The name of the track playing, or string.Empty when none plays.
        /// </summary>
        public string CurrentMusic { get; private set; }

        public AudioManager()
        {
            CurrentMusic = string.Empty;
        }

        /// <summary>
        /// Nothing is loaded here; each sound loads the first time it is played.
        /// </summary>
        public void LoadContent()
        {
        }

        public void UnloadContent()
        {
            if (music != null)
            {
                music.Stop();
            }
        }

        /// <summary>
        /// Clears CurrentMusic once the track has stopped, so the next request starts it again.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (music != null && music.State == SoundState.Stopped)
            {
                CurrentMusic = string.Empty;
            }
        }

        /// <summary>
        /// Replaces the track playing with the named one, looped. Does nothing while music is
        /// disabled.
        /// </summary>
        public void PlayMusic(string name)
        {
            if (MusicEnabled)
            {
                if (music != null)
                {
                    music.Dispose();
                }
                music = Get(name).CreateInstance();
                music.IsLooped = true;
                music.Play();
                CurrentMusic = name;
            }
        }

        public void PlaySound(string name)
        {
            PlaySound(name, 1.0f);
        }

        public void PlaySound(string name, float volume)
        {
            if (SoundEffectsEnabled)
            {
                Get(name).Play(volume, 0.0f, 0.0f);
            }
        }

        /// <summary>
        /// Plays the sound with its pitch moved up or down by up to a tenth of an octave, so a
        /// sound heard often does not repeat exactly.
        /// </summary>
        public void PlaySoundVariation(string name, float volume)
        {
            if (SoundEffectsEnabled)
            {
                Get(name).Play(volume, GameBase.ptr.Rand.GetFloat(-0.1f, 0.1f), 0.0f);
            }
        }

        private SoundEffect Get(string name)
        {
            SoundEffect sound;
            if (!sounds.TryGetValue(name, out sound))
            {
                sound = GameBase.ptr.Content.Load<SoundEffect>("audio/" + name);
                sounds.Add(name, sound);
            }
            return sound;
        }
    }
}
