// Replaces the maker's PixelEngine library (which is not available): sound playback, rebuilt from
// how the game calls it. Sounds are MonoGame SoundEffects loaded from Sounds/<name>.wav. On a
// machine without an audio device, sound goes silent (the calls still check their names).

using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;

namespace PixelEngine
{
    /// <summary>
    /// A sound started with PixGame.StartSound (looping or not): it keeps playing until Stop.
    /// </summary>
    public class PixSoundInstance
    {
        private SoundEffectInstance instance;

        /// <summary>
        /// Wraps a playing instance; null stands for a sound that is silent (no audio device).
        /// </summary>
        internal PixSoundInstance(SoundEffectInstance instance)
        {
            this.instance = instance;
        }

        /// <summary>
        /// The volume it plays at, 0 to 1.
        /// </summary>
        public float Volume { get; private set; }

        /// <summary>
        /// Sets the volume (clamped to 0..1); looping sounds are often started at 0 and set each
        /// frame.
        /// </summary>
        public void SetVolume(float volume0to1)
        {
            Volume = PixUtil.Clamp(volume0to1, 0f, 1f);
            if (instance == null)
                return;
            try
            {
                instance.Volume = Volume;
            }
            catch (Exception e) when (SoundSystem.IsNoAudio(e))
            {
                SoundSystem.GoSilent();
                instance = null;
            }
        }

        /// <summary>
        /// Stops the sound for good and frees it; later calls do nothing.
        /// </summary>
        public void Stop()
        {
            if (instance == null)
                return;
            try
            {
                instance.Stop();
                instance.Dispose();
            }
            catch (Exception e) when (SoundSystem.IsNoAudio(e))
            {
                SoundSystem.GoSilent();
            }
            instance = null;
        }
    }

    /// <summary>
    /// The loaded sounds by name, and the switch to silence when there is no audio device.
    /// </summary>
    internal class SoundSystem
    {
        private readonly Dictionary<string, SoundEffect> effects = new Dictionary<string, SoundEffect>();
        private static bool silent;

        /// <summary>
        /// Whether an exception says that sound can't be played here (no device or no OpenAL).
        /// </summary>
        public static bool IsNoAudio(Exception e)
        {
            return e is NoAudioHardwareException
                || e is DllNotFoundException
                || e is TypeInitializationException
                || e is InstancePlayLimitException;
        }

        public static void GoSilent()
        {
            silent = true;
        }

        /// <summary>
        /// Loads Sounds/name.wav under name; a name already loaded is kept. Throws when the file is
        /// missing, also when silent.
        /// </summary>
        public void Add(string name)
        {
            if (effects.ContainsKey(name))
                return;

            string file = PixUtil.ContentPath(Path.Combine("Sounds", name + ".wav"));
            if (!File.Exists(file))
                throw new FileNotFoundException("PixelEngine: sound file for '" + name + "' not found: " + file, file);

            SoundEffect effect = null;
            if (!silent)
            {
                try
                {
                    effect = SoundEffect.FromFile(file);
                }
                catch (Exception e) when (IsNoAudio(e))
                {
                    GoSilent();
                }
            }
            effects[name] = effect;
        }

        private SoundEffect Get(string name)
        {
            SoundEffect effect;
            if (name == null || !effects.TryGetValue(name, out effect))
                throw new KeyNotFoundException("PixelEngine: no sound named '" + name + "' was added (AddSound).");
            return silent ? null : effect;
        }

        public void Play(string name, float volume)
        {
            SoundEffect effect = Get(name);
            if (effect == null)
                return;
            try
            {
                effect.Play(PixUtil.Clamp(volume, 0f, 1f), 0f, 0f);
            }
            catch (Exception e) when (IsNoAudio(e))
            {
                if (!(e is InstancePlayLimitException))
                    GoSilent();
            }
        }

        public PixSoundInstance Start(string name, bool loop, float volume)
        {
            SoundEffect effect = Get(name);
            SoundEffectInstance instance = null;
            if (effect != null)
            {
                try
                {
                    instance = effect.CreateInstance();
                    instance.IsLooped = loop;
                    instance.Volume = PixUtil.Clamp(volume, 0f, 1f);
                    instance.Play();
                }
                catch (Exception e) when (IsNoAudio(e))
                {
                    if (!(e is InstancePlayLimitException))
                        GoSilent();
                    instance = null;
                }
            }
            PixSoundInstance sound = new PixSoundInstance(instance);
            sound.SetVolume(volume);
            return sound;
        }
    }
}
