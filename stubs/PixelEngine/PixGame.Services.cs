// Replaces the maker's PixelEngine library (which is not available): the engine services that
// PixGame offers the game (fonts, sounds, input set-up, the user interface manager, the trial
// state and the title-safe area), rebuilt from how the game calls them.

using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public partial class PixGame
    {
        private const string FontFolder = "Fonts";
        private const string EngineFont = "Bitfont";

        private readonly Dictionary<string, PixFont> fonts = new Dictionary<string, PixFont>();
        private readonly SoundSystem sounds = new SoundSystem();
        private readonly UserInterfaceManager userInterface = new UserInterfaceManager();

        /// <summary>
        /// Engine content: the input manager with the default mappings, and the engine's own
        /// "Bitfont" (also the default font until the game sets another).
        /// </summary>
        partial void LoadEngineContent()
        {
            if (InputManager == null)
                InputManager = new PixInputManager();
            InputManager.MapDefaultInputs();

            if (File.Exists(PixUtil.ContentPath(FontFolder + "/" + EngineFont + ".txt")))
            {
                PixFont bitfont = AddFont(EngineFont);
                if (DefaultFont == null)
                    DefaultFont = bitfont;
            }
        }

        /// <summary>
        /// Lays out the user interface of the active UI states (see NeedLayoutUpdate).
        /// </summary>
        public UserInterfaceManager UserInterface
        {
            get { return userInterface; }
        }

        /// <summary>
        /// The font text uses when none is given.
        /// </summary>
        public PixFont DefaultFont { get; set; }

        /// <summary>
        /// Loads the font Fonts/name (the engine's own fonts, e.g. "Bitfont"); a font already
        /// registered under name is returned as it is.
        /// </summary>
        public PixFont AddFont(string name)
        {
            PixFont font;
            if (fonts.TryGetValue(name, out font))
                return font;
            return AddFont(name, FontFolder + "/" + name);
        }

        /// <summary>
        /// Loads the font at a content path ("Fonts\\04b25-3": .png glyph sheet and .txt metrics)
        /// and registers it under name.
        /// </summary>
        public PixFont AddFont(string name, string path)
        {
            PixFont font = new PixFont(path);
            fonts[name] = font;
            return font;
        }

        /// <summary>
        /// Registers a loaded font under another name too (the same object).
        /// </summary>
        public PixFont AddFont(string name, PixFont font)
        {
            if (font == null)
                throw new ArgumentNullException("font");
            fonts[name] = font;
            return font;
        }

        public PixFont GetFont(string name)
        {
            PixFont font;
            if (name != null && fonts.TryGetValue(name, out font))
                return font;
            throw new KeyNotFoundException("PixelEngine: no font named '" + name + "' has been added (AddFont).");
        }

        /// <summary>
        /// Loads Sounds/name.wav for PlaySound and StartSound.
        /// </summary>
        public void AddSound(string name)
        {
            sounds.Add(name);
        }

        /// <summary>
        /// Plays a sound once at full volume.
        /// </summary>
        public void PlaySound(string name)
        {
            sounds.Play(name, 1f);
        }

        /// <summary>
        /// Plays a sound once at a volume from 0 to 1.
        /// </summary>
        public void PlaySound(string name, float volume)
        {
            sounds.Play(name, volume);
        }

        /// <summary>
        /// Starts a sound (looping or once) at full volume; it plays until its Stop.
        /// </summary>
        public PixSoundInstance StartSound(string name, bool loop)
        {
            return sounds.Start(name, loop, 1f);
        }

        public PixSoundInstance StartSound(string name, bool loop, float volume)
        {
            return sounds.Start(name, loop, volume);
        }

        /// <summary>
        /// True while the store has no purchase of the full game (see AppStore).
        /// </summary>
        public bool IsTrialMode
        {
            get { return !AppStore.IsPurchased; }
        }

        /// <summary>
        /// The part of the screen sure to be visible: all of it on the handheld.
        /// </summary>
        public Rectangle TitleSafeArea
        {
            get { return new Rectangle(0, 0, ScreenWidth, ScreenHeight); }
        }
    }
}
