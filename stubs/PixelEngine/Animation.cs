// Part of the replacement of the maker's PixelEngine library, written from the game's callers.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>A named list of cells of an animation sheet, played at AnimationSpeed frames per second.</summary>
    public class PixAnimationSequence
    {
        public PixAnimationSequence(string name, int[] frames, float framesPerSecond, bool loop, Action onFrame)
        {
            Name = name;
            Frames = frames ?? new int[] { 0 };
            if (Frames.Length == 0) Frames = new int[] { 0 };
            AnimationSpeed = framesPerSecond;
            Loop = loop;
            OnFrame = onFrame;
        }

        public string Name { get; private set; }
        public int[] Frames { get; private set; }
        /// <summary>Frames per second; belongs to the sequence and persists.</summary>
        public float AnimationSpeed { get; set; }
        public bool Loop { get; set; }
        /// <summary>Runs each time a new frame of this sequence is shown (also the first, when played).</summary>
        public Action OnFrame { get; set; }
    }

    /// <summary>
    /// A sheet cut into frameWidth x frameHeight cells, numbered left to right, then top to bottom (strips
    /// are horizontal). The first sequence added is current until PlaySequence is called. A sequence added
    /// with loop=false stops on its last frame. PlaySequence(name, position, loop: true) plays the sequence
    /// once and then returns to the sequence that was playing before it.
    /// </summary>
    public class PixAnimation
    {
        private readonly Dictionary<string, PixAnimationSequence> sequences = new Dictionary<string, PixAnimationSequence>();
        private PixAnimationSequence current;
        private float position;
        private int shownStep;
        private bool playOnce;
        private PixAnimationSequence returnTo;

        public PixAnimation(PixImage sheet, int frameWidth, int frameHeight)
        {
            if (sheet == null) throw new ArgumentNullException("sheet", "PixelEngine: PixAnimation needs an image");
            Image = sheet;
            SpriteWidth = frameWidth > 0 ? frameWidth : sheet.Width;
            SpriteHeight = frameHeight > 0 ? frameHeight : sheet.Height;
        }

        public PixImage Image { get; private set; }
        public int SpriteWidth { get; private set; }
        public int SpriteHeight { get; private set; }

        public int Columns { get { return Math.Max(1, Image.Width / SpriteWidth); } }
        public int CellCount { get { return Math.Max(1, Columns * Math.Max(1, Image.Height / SpriteHeight)); } }

        public PixAnimationSequence CurrentSequence { get { return current; } }

        /// <summary>Index into CurrentSequence.Frames of the frame shown.</summary>
        public int CurrentFrame
        {
            get
            {
                if (current == null) return 0;
                int n = current.Frames.Length;
                int i = (int)Math.Floor(position);
                if (current.Loop && !playOnce) i %= n;
                return Math.Max(0, Math.Min(n - 1, i));
            }
        }

        /// <summary>The play position in frames (fractional) within the current sequence.</summary>
        public float CurrentPosition { get { return position; } }

        /// <summary>The cell shown (an index into the sheet).</summary>
        public int CurrentCell { get { return current == null ? 0 : current.Frames[CurrentFrame]; } }

        /// <summary>The current frame's rectangle inside the image. A cell past the sheet is clamped to the last cell.</summary>
        public Rectangle SpriteSubRectangle
        {
            get
            {
                int cell = Math.Max(0, Math.Min(CellCount - 1, CurrentCell));
                int cols = Columns;
                return new Rectangle((cell % cols) * SpriteWidth, (cell / cols) * SpriteHeight, SpriteWidth, SpriteHeight);
            }
        }

        public PixAnimationSequence GetSequence(string name)
        {
            PixAnimationSequence s;
            return sequences.TryGetValue(name, out s) ? s : null;
        }

        /// <summary>A looping sequence at 1 frame per second.</summary>
        public void AddSequence(string name, int[] frames)
        {
            AddSequence(name, frames, 1f, true, null);
        }

        public void AddSequence(string name, int[] frames, float framesPerSecond, bool loop)
        {
            AddSequence(name, frames, framesPerSecond, loop, null);
        }

        public void AddSequence(string name, int[] frames, float framesPerSecond, bool loop, Action onFrame)
        {
            PixAnimationSequence seq = new PixAnimationSequence(name, frames, framesPerSecond, loop, onFrame);
            sequences[name] = seq;
            if (current == null)
            {
                current = seq;
                position = 0;
                shownStep = 0;
            }
        }

        /// <summary>
        /// Starts a sequence at a frame position, even when it is already playing. With loop: true it
        /// plays once and then the previous sequence plays again (a play-once started while another
        /// play-once runs returns to that one's previous sequence).
        /// </summary>
        public void PlaySequence(string name, float position = 0f, bool loop = false)
        {
            PixAnimationSequence seq;
            if (!sequences.TryGetValue(name, out seq))
                throw new KeyNotFoundException("PixelEngine: animation of '" + Image.Name + "' has no sequence '" + name + "'");
            if (loop)
            {
                PixAnimationSequence previous = playOnce ? returnTo : current;
                returnTo = previous != seq ? previous : null;
                playOnce = returnTo != null;
            }
            else
            {
                playOnce = false;
                returnTo = null;
            }
            current = seq;
            this.position = Math.Max(0f, position);
            shownStep = (int)Math.Floor(this.position);
            if (seq.OnFrame != null) seq.OnFrame();
        }

        /// <summary>Shows a frame of the current sequence (an index into its Frames).</summary>
        public void SetFrame(int indexInSequence)
        {
            if (current == null) return;
            int n = current.Frames.Length;
            position = Math.Max(0, Math.Min(n - 1, indexInSequence));
            shownStep = (int)position;
        }

        /// <summary>A random play phase, so identical sprites are out of step.</summary>
        public void RandomizeFrame()
        {
            if (current == null) return;
            position = PixGameBase.Random.Next() * current.Frames.Length;
            shownStep = (int)Math.Floor(position);
        }

        /// <summary>A random whole frame (the phase is locked to the start of that frame).</summary>
        public void RandomizeFrameLocked()
        {
            if (current == null) return;
            position = PixGameBase.Random.Next(current.Frames.Length);
            shownStep = (int)position;
        }

        /// <summary>Advances the play position, firing the sequence's frame callback for each new frame.</summary>
        public void Update(float secondsElapsed)
        {
            if (current == null || current.AnimationSpeed == 0 || secondsElapsed <= 0) return;
            PixAnimationSequence seq = current;
            int n = seq.Frames.Length;
            bool looping = seq.Loop && !playOnce;
            position += Math.Abs(seq.AnimationSpeed) * secondsElapsed;
            int step = (int)Math.Floor(position);

            if (!looping && step >= n)
            {
                if (playOnce && returnTo != null)
                {
                    // Fire the callbacks of frames passed on the way to the end, then go back.
                    FireSteps(seq, Math.Min(step, n) - 1);
                    if (current != seq) return;
                    PixAnimationSequence back = returnTo;
                    playOnce = false;
                    returnTo = null;
                    PlaySequence(back.Name);
                    return;
                }
                FireSteps(seq, n - 1);
                if (current == seq) position = n - 1;
                return;
            }

            FireSteps(seq, step);
            if (looping && current == seq && position >= n)
            {
                position %= n;
                shownStep = (int)Math.Floor(position);
            }
        }

        private void FireSteps(PixAnimationSequence seq, int upToStep)
        {
            // At most one callback per frame of the sequence per update, so a long frame can't loop forever.
            int fired = 0;
            while (shownStep < upToStep && current == seq)
            {
                shownStep++;
                if (seq.OnFrame != null && fired < seq.Frames.Length)
                {
                    fired++;
                    seq.OnFrame();
                }
            }
            if (current == seq && shownStep < upToStep) shownStep = upToStep;
        }
    }
}
