// Replaces the maker's PixelEngine library (which is not available): PixFont, a bitmap font,
// rebuilt from how the game calls it.
//
// A font is two content files: <path>.png, a glyph sheet (white glyphs on transparent, 16 cells
// per row, character c in cell c - 32, printable ASCII 32..126), and <path>.txt:
//   line 1: cellWidth cellHeight baseline
//   line 2: 95 advance widths in pixels (ASCII 32..126)
// Characters outside that range are drawn as '?'.

using System;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class PixFont
    {
        private const int FirstChar = 32;
        private const int CharCount = 95;
        private const int Columns = 16;

        private readonly int[] advances;

        /// <summary>
        /// Loads the font at a content path (backslashes allowed, no extension).
        /// </summary>
        public PixFont(string path)
        {
            string fontPath = path.Replace('\\', '/');
            string metricsFile = PixUtil.ContentPath(fontPath + ".txt");
            if (!File.Exists(metricsFile))
                throw new FileNotFoundException("PixelEngine: font metrics not found: " + fontPath + ".txt (" + metricsFile + ")", metricsFile);

            string[] lines = File.ReadAllLines(metricsFile);
            string[] cell = SplitNumbers(lines.Length > 0 ? lines[0] : "");
            string[] widths = SplitNumbers(lines.Length > 1 ? lines[1] : "");
            if (cell.Length < 3 || widths.Length < CharCount)
                throw new InvalidDataException("PixelEngine: font metrics " + metricsFile + " need 'cellWidth cellHeight baseline' and 95 advance widths.");

            CellWidth = int.Parse(cell[0], CultureInfo.InvariantCulture);
            CellHeight = int.Parse(cell[1], CultureInfo.InvariantCulture);
            Baseline = int.Parse(cell[2], CultureInfo.InvariantCulture);
            advances = new int[CharCount];
            for (int i = 0; i < CharCount; i++)
                advances[i] = int.Parse(widths[i], CultureInfo.InvariantCulture);

            Image = PixGame.Instance.LoadImageFile(Path.GetFileName(fontPath), fontPath + ".png", false);

            Spacing = 0;
            // The room under the baseline is the default gap between lines.
            LineSpacing = CellHeight - Baseline;
        }

        private static string[] SplitNumbers(string line)
        {
            return line.Split(new char[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The glyph sheet.
        /// </summary>
        public PixImage Image { get; private set; }

        public int CellWidth { get; private set; }
        public int CellHeight { get; private set; }
        public int Baseline { get; private set; }

        /// <summary>
        /// Pixels added after every character (negative draws them closer).
        /// </summary>
        public float Spacing { get; set; }

        /// <summary>
        /// Pixels added between lines, after each line's CellHeight (negative draws them closer).
        /// </summary>
        public float LineSpacing { get; set; }

        private static int Index(char c)
        {
            int i = c - FirstChar;
            return (i >= 0 && i < CharCount) ? i : '?' - FirstChar;
        }

        /// <summary>
        /// The distance from one line's top to the next line's top, unscaled.
        /// </summary>
        public float LineAdvance
        {
            get { return CellHeight + LineSpacing; }
        }

        /// <summary>
        /// The width of one line of text (no newlines), unscaled.
        /// </summary>
        public float MeasureLine(string line)
        {
            if (string.IsNullOrEmpty(line))
                return 0;
            float width = 0;
            foreach (char c in line)
                width += advances[Index(c)];
            width += Spacing * (line.Length - 1);
            return Math.Max(0, width);
        }

        /// <summary>
        /// The size of (possibly multi-line) text, unscaled: the widest line, and the lines'
        /// heights.
        /// </summary>
        public Vector2 Measure(string text)
        {
            string[] lines = SplitLines(text);
            float width = 0;
            foreach (string line in lines)
                width = Math.Max(width, MeasureLine(line));
            float height = lines.Length == 0 ? 0 : CellHeight + (lines.Length - 1) * LineAdvance;
            return new Vector2(width, height);
        }

        internal static string[] SplitLines(string text)
        {
            if (string.IsNullOrEmpty(text))
                return new string[0];
            return text.Replace("\r", "").Split('\n');
        }

        /// <summary>
        /// Draws text with its top-left corner at (x, y), each line under the one before, scaled
        /// and tinted. With a scene, x and y are world coordinates (screen coordinates when
        /// absolute) and the glyphs go into that scene; without one they are screen coordinates
        /// drawn through PixGame.DrawImageScreen.
        /// </summary>
        public void Draw(string text, float x, float y, PixColor color, float scale, float depth, PixScene scene, bool absolute)
        {
            string[] lines = SplitLines(text);
            float lineY = y;
            foreach (string line in lines)
            {
                float penX = x;
                foreach (char c in line)
                {
                    int index = Index(c);
                    if (c != ' ')
                    {
                        Rectangle src = new Rectangle((index % Columns) * CellWidth, (index / Columns) * CellHeight, CellWidth, CellHeight);
                        float gx = (float)Math.Round(penX);
                        float gy = (float)Math.Round(lineY);
                        if (scene == null)
                            PixGame.Instance.DrawImageScreen(Image, gx, gy, src, color, scale, scale, depth);
                        else if (absolute)
                            scene.DrawImageAbsolute(Image, gx, gy, depth, ref src, color, scale);
                        else
                            scene.DrawImage(Image, gx, gy, depth, ref src, color, scale);
                    }
                    penX += (advances[index] + Spacing) * scale;
                }
                lineY += LineAdvance * scale;
            }
        }
    }
}
