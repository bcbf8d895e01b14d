// Replaces the maker's PixelEngine library (which is not available): PixText, rebuilt from how the
// game calls it. A scene object that draws (multi-line) text with a PixFont.

using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// Text drawn at (X, Y) (its top-left corner) in its scene, or in screen space with
    /// DrawAbsolute, tinted by Color and scaled by Scale. Width and Height are the measured size.
    /// Uses PixGame's DefaultFont unless a Font is set.
    /// </summary>
    public class PixText : PixDrawable
    {
        private string text = "";
        private PixFont font;

        public PixText(string text) : base()
        {
            Text = text;
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                Measure();
            }
        }

        public PixFont Font
        {
            get { return font ?? (PixGame.Instance != null ? PixGame.Instance.DefaultFont : null); }
            set
            {
                font = value;
                Measure();
            }
        }

        private void Measure()
        {
            PixFont f = Font;
            if (f == null)
            {
                width = 0;
                height = 0;
                return;
            }
            Vector2 size = f.Measure(text);
            width = size.X;
            height = size.Y;
        }

        public override void Draw()
        {
            if (!Visible)
                return;
            PixFont f = Font;
            if (f == null || text.Length == 0)
                return;
            f.Draw(text, X, Y, Color, Scale, Depth, DrawTarget, DrawAbsolute);
        }
    }
}
