// Part of the replacement of the maker's AdventureLib library, written from the game's callers.
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace AdventureLib
{
    /// <summary>
    /// Someone who talks. SayText shows a line in a bubble over the speaker for a time, then runs its
    /// end action once. A new line replaces the current one and drops its pending end action. ""
    /// with an end action is a silent timer; "" without one clears the bubble; null is ignored.
    /// Speaking is true while a line (or timer) is pending. The bubble shows only while CanSpeak
    /// (the speaker is in or stands in the current room), kept inside the screen; the timer runs either way.
    /// </summary>
    public class Speaker : InteractableEntity
    {
        private float speechSeconds;
        private Action endAction;

        public Speaker()
        {
            TextBubble = new TextBubble();
        }

        public TextBubble TextBubble { get; private set; }

        public float SpeechXOffset { get; set; }
        public float SpeechYOffset { get; set; }

        public bool Speaking
        {
            get { return speechSeconds > 0; }
        }

        public void SayText(string text)
        {
            if (text == null)
                return;
            SayText(text, DefaultSeconds(text), null);
        }

        public void SayText(string text, float seconds)
        {
            SayText(text, seconds, null);
        }

        public virtual void SayText(string text, float seconds, Action endAction)
        {
            if (text == null && endAction == null)
                return;
            text = text ?? "";
            if (text.Length == 0 && endAction == null)
            {
                speechSeconds = 0;
                this.endAction = null;
                TextBubble.Text.Text = "";
                return;
            }
            TextBubble.Text.Text = text;
            speechSeconds = Math.Max(seconds, 0.001f);
            this.endAction = endAction;
        }

        private static float DefaultSeconds(string text)
        {
            return Math.Max(2f, 1f + text.Length * 0.06f);
        }

        /// <summary>Whether the bubble may show: the speaker is in the current room, or stands in it (its
        /// middle inside that room's area in the same zone, as one carried there by a moving actor).</summary>
        public virtual bool CanSpeak()
        {
            AdventureGameState state = AdventureGameState.Instance;
            return state != null && Room != null && (Room == state.CurrentRoom
                || state.CurrentRoom != null && state.GetContainingRoom(Room.Zone, MidX, MidY) == state.CurrentRoom);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (speechSeconds > 0)
            {
                speechSeconds -= secondsElapsed;
                if (speechSeconds <= 0)
                {
                    speechSeconds = 0;
                    TextBubble.Text.Text = "";
                    Action action = endAction;
                    endAction = null;
                    if (action != null)
                        action();
                }
            }
        }

        public override void Draw()
        {
            base.Draw();
            if (speechSeconds > 0 && TextBubble.Text.Text.Length > 0 && Scene != null && CanSpeak())
                TextBubble.Draw(Scene, MidX + SpeechXOffset, Y + SpeechYOffset);
        }
    }

    /// <summary>The speech bubble of a Speaker: Text (a PixText: Color white, Depth 0.4) on the engine's
    /// "SpeechBubble" nine-patch.</summary>
    public class TextBubble
    {
        internal TextBubble()
        {
            Text = new PixText("");
            Text.Color = PixColor.White;
            Text.Depth = 0.4f;
        }

        public PixText Text { get; private set; }

        /// <summary>Draws the bubble centred over (centerX, top), inside the visible area.</summary>
        internal void Draw(PixScene scene, float centerX, float top)
        {
            PixGame game = PixGame.Instance;
            int scale = Math.Max(1, PixGame.PixelScale);
            PixImage frame = game.FindImage("SpeechBubble");
            int corner = frame != null ? frame.Width / 3 : 0;
            float pad = corner + scale;
            float w = Text.Width + 2 * pad;
            float h = Text.Height + 2 * pad;

            float x = centerX - w / 2f;
            float y = top - scale * 2 - h;
            float margin = scale;
            x = Math.Max(scene.CameraX + margin, Math.Min(x, scene.CameraX + game.ScreenWidth - margin - w));
            y = Math.Max(scene.CameraY + margin, Math.Min(y, scene.CameraY + game.ScreenHeight - margin - h));

            // The frame has the text's depth and is drawn first: equal depths keep their draw order.
            if (frame != null)
                NinePatchDrawable.DrawNinePatch(scene, frame, x, y, w, h, corner, Text.Depth, new PixColor(0.12f, 0.12f, 0.18f, 0.85f), false);
            Text.SetScene(scene);
            Text.DrawAbsolute = false;
            Text.X = (float)Math.Round(x + pad);
            Text.Y = (float)Math.Round(y + pad);
            Text.Draw();
        }
    }
}
