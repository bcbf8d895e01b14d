// Replaces the maker's PixelEngine library (which is not available): the on-screen user interface
// (layout elements, text, images, nine-patches and buttons), rebuilt from how the game calls it.
//
// Layout. Each element has a requested size (Width/Height; 0 means "its natural size"), padding
// on both sides of each axis (HorizontalPadding/VerticalPadding) and an alignment inside the slot
// its parent gives it (Left/Center/Right/Stretch, Top/Center/Bottom/Stretch). A Dock lays every
// child over its own area, each by its own alignment; a VerticalStack/HorizontalStack puts its
// children one after another (in list order) and aligns each across the stack. A container
// without a requested size is as big as its children. Hidden elements take no room, get no input
// and aren't drawn. A state's root element fills the screen. Layout is computed by
// PixGame.UserInterface before a frame is drawn, when its NeedLayoutUpdate is set (as it is when
// a UI state starts, a popup opens or a TextBlock's text changes size).
//
// Drawing is in screen pixels through PixGame.DrawImageScreen, children after (over) their
// parents and earlier siblings.

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public enum EHorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch,
    }

    public enum EVerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch,
    }

    /// <summary>
    /// Lays out the active UI states (PixGame.UserInterface).
    /// </summary>
    public class UserInterfaceManager
    {
        /// <summary>
        /// Set after changing an element's Visible, Children or size: the next Update lays the
        /// interface out again.
        /// </summary>
        public bool NeedLayoutUpdate { get; set; }

        /// <summary>
        /// Lays out every active UI state's elements (and popups) over the screen when a layout
        /// was asked for. PixGame.DrawImages calls it before anything is drawn, so that what the
        /// frame's updates changed (also after PixGame.Update's own work) is laid out in time.
        /// </summary>
        public void Update()
        {
            PixGame game = PixGame.Instance;
            if (game == null || !NeedLayoutUpdate)
                return;

            NeedLayoutUpdate = false;
            Rectangle screen = new Rectangle(0, 0, game.ScreenWidth, game.ScreenHeight);
            foreach (GameState state in game.ActiveGameStates)
            {
                UIGameState uiState = state as UIGameState;
                if (uiState != null)
                    uiState.LayoutUserInterface(screen);
            }
        }

        internal static void RequestLayout()
        {
            if (PixGame.Instance != null && PixGame.Instance.UserInterface != null)
                PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
    }

    /// <summary>
    /// Base of every user interface element.
    /// </summary>
    public class UIElement
    {
        /// <summary>
        /// Depth of all user interface drawing; elements are ordered by draw order.
        /// </summary>
        protected const float UIDepth = 0.5f;

        /// <summary>
        /// Requested content size in pixels; 0 = the natural size.
        /// </summary>
        protected int width, height;

        public UIElement()
        {
            Visible = true;
            HorizontalAlignment = EHorizontalAlignment.Left;
            VerticalAlignment = EVerticalAlignment.Top;
        }

        public EHorizontalAlignment HorizontalAlignment { get; set; }
        public EVerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// Space kept free left and right of the element.
        /// </summary>
        public int HorizontalPadding { get; set; }

        /// <summary>
        /// Space kept free above and below the element.
        /// </summary>
        public int VerticalPadding { get; set; }

        public bool Visible { get; set; }

        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Where the last layout put the element (its content, without padding), in screen
        /// pixels.
        /// </summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>
        /// The room the element asked for in the last layout, padding included; empty when hidden.
        /// </summary>
        public Point DesiredSize { get; private set; }

        /// <summary>
        /// First layout pass (children first): works out DesiredSize.
        /// </summary>
        public void Measure()
        {
            if (!Visible)
            {
                DesiredSize = Point.Zero;
                return;
            }
            Point content = MeasureContent();
            int w = width > 0 ? width : content.X;
            int h = height > 0 ? height : content.Y;
            DesiredSize = new Point(Math.Max(0, w) + 2 * HorizontalPadding, Math.Max(0, h) + 2 * VerticalPadding);
        }

        /// <summary>
        /// Second layout pass: places the element inside slot by its alignment and padding (or,
        /// with fill, over the whole slot less the padding), then its children.
        /// </summary>
        public void Arrange(Rectangle slot, bool fill)
        {
            int w = DesiredSize.X - 2 * HorizontalPadding;
            int h = DesiredSize.Y - 2 * VerticalPadding;
            EHorizontalAlignment horizontal = fill ? EHorizontalAlignment.Stretch : HorizontalAlignment;
            EVerticalAlignment vertical = fill ? EVerticalAlignment.Stretch : VerticalAlignment;
            int x = Place(slot.X, slot.Width, HorizontalPadding, horizontal == EHorizontalAlignment.Center,
                horizontal == EHorizontalAlignment.Right, horizontal == EHorizontalAlignment.Stretch, ref w);
            int y = Place(slot.Y, slot.Height, VerticalPadding, vertical == EVerticalAlignment.Center,
                vertical == EVerticalAlignment.Bottom, vertical == EVerticalAlignment.Stretch, ref h);

            Bounds = new Rectangle(x, y, w, h);
            if (Visible)
                ArrangeContent();
        }

        /// <summary>
        /// Where along one axis of a slot an element of the given length starts: at the slot's
        /// start (after the padding), centred, at its end (before the padding) or, stretched, over
        /// the whole slot less the padding (which sets length).
        /// </summary>
        private static int Place(int slotStart, int slotLength, int padding, bool center, bool end, bool stretch, ref int length)
        {
            if (stretch)
            {
                length = Math.Max(0, slotLength - 2 * padding);
                return slotStart + padding;
            }
            if (center)
                return slotStart + (slotLength - length) / 2;
            if (end)
                return slotStart + slotLength - padding - length;
            return slotStart + padding;
        }

        /// <summary>
        /// Measures and arranges the element as a root over the given area.
        /// </summary>
        public void Layout(Rectangle area, bool fill)
        {
            Measure();
            Arrange(area, fill);
        }

        /// <summary>
        /// The natural content size (used when Width/Height are 0). Containers measure their
        /// children here.
        /// </summary>
        protected virtual Point MeasureContent()
        {
            return Point.Zero;
        }

        /// <summary>
        /// Called once Bounds is set; containers arrange their children here.
        /// </summary>
        protected virtual void ArrangeContent()
        {
        }

        /// <summary>
        /// Input for this frame; the UI state sends it to its root, containers to their visible
        /// children.
        /// </summary>
        public virtual void HandleInput(PixInputManager inputManager)
        {
        }

        /// <summary>
        /// Draws the element (nothing when hidden).
        /// </summary>
        public void Draw()
        {
            if (Visible)
                DrawContent();
        }

        protected virtual void DrawContent()
        {
        }

        /// <summary>
        /// Draws src (image pixels) of an image at screen (x, y), scaled.
        /// </summary>
        protected static void DrawImage(PixImage image, float x, float y, Rectangle src, PixColor color, float scaleX, float scaleY)
        {
            if (image == null)
                return;
            PixGame.Instance.DrawImageScreen(image, x, y, src, color, scaleX, scaleY, UIDepth);
        }

        /// <summary>
        /// Draws a whole image stretched over dest (nothing for an empty image).
        /// </summary>
        protected static void DrawImage(PixImage image, Rectangle dest, PixColor color)
        {
            if (image == null || image.Width == 0 || image.Height == 0)
                return;
            DrawImage(image, dest.X, dest.Y, new Rectangle(0, 0, image.Width, image.Height), color,
                dest.Width / (float)image.Width, dest.Height / (float)image.Height);
        }

        /// <summary>
        /// Draws an image as a nine-patch over dest: square corners a third of the image's width,
        /// edges and centre stretched. Corners shrink when dest is too small for them.
        /// </summary>
        protected static void DrawNinePatch(PixImage image, Rectangle dest, PixColor color)
        {
            if (image == null || dest.Width <= 0 || dest.Height <= 0)
                return;
            NinePatchDrawable.DrawNinePatch(null, image, dest.X, dest.Y, dest.Width, dest.Height, image.Width / 3, UIDepth, color, false);
        }

        /// <summary>
        /// Draws (multi-line) text with its top-left corner at screen (x, y).
        /// </summary>
        protected static void DrawText(PixFont font, string text, float x, float y, float scale, PixColor color)
        {
            if (font == null || string.IsNullOrEmpty(text))
                return;
            font.Draw(text, x, y, color, scale, UIDepth, null, false);
        }

        /// <summary>
        /// The size of text in a font, scaled, rounded up to whole pixels.
        /// </summary>
        protected static Point MeasureText(PixFont font, string text, float scale)
        {
            if (font == null)
                return Point.Zero;
            Vector2 size = font.Measure(text) * scale;
            return new Point((int)Math.Ceiling(size.X), (int)Math.Ceiling(size.Y));
        }
    }

    /// <summary>
    /// An element with children (Dock, VerticalStack, HorizontalStack).
    /// </summary>
    public class UIContainer : UIElement
    {
        private readonly List<UIElement> children = new List<UIElement>();

        /// <summary>
        /// The child elements, in layout and drawing order.
        /// </summary>
        public List<UIElement> Children
        {
            get { return children; }
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            foreach (UIElement child in children.ToArray())
            {
                if (child.Visible)
                    child.HandleInput(inputManager);
            }
        }

        protected override void DrawContent()
        {
            foreach (UIElement child in children)
                child.Draw();
        }
    }

    /// <summary>
    /// Lays each child over its whole area, placed by the child's own alignment and padding.
    /// </summary>
    public class Dock : UIContainer
    {
        public Dock()
        {
        }

        protected override Point MeasureContent()
        {
            Point size = Point.Zero;
            foreach (UIElement child in Children)
            {
                child.Measure();
                size.X = Math.Max(size.X, child.DesiredSize.X);
                size.Y = Math.Max(size.Y, child.DesiredSize.Y);
            }
            return size;
        }

        protected override void ArrangeContent()
        {
            foreach (UIElement child in Children)
                child.Arrange(Bounds, false);
        }
    }

    /// <summary>
    /// Puts its children one under the other, each aligned horizontally inside the stack.
    /// </summary>
    public class VerticalStack : UIContainer
    {
        public VerticalStack()
        {
        }

        protected override Point MeasureContent()
        {
            Point size = Point.Zero;
            foreach (UIElement child in Children)
            {
                child.Measure();
                size.X = Math.Max(size.X, child.DesiredSize.X);
                size.Y += child.DesiredSize.Y;
            }
            return size;
        }

        protected override void ArrangeContent()
        {
            int y = Bounds.Y;
            foreach (UIElement child in Children)
            {
                child.Arrange(new Rectangle(Bounds.X, y, Bounds.Width, child.DesiredSize.Y), false);
                y += child.DesiredSize.Y;
            }
        }
    }

    /// <summary>
    /// Puts its children side by side, each aligned vertically inside the stack.
    /// </summary>
    public class HorizontalStack : UIContainer
    {
        public HorizontalStack()
        {
        }

        protected override Point MeasureContent()
        {
            Point size = Point.Zero;
            foreach (UIElement child in Children)
            {
                child.Measure();
                size.X += child.DesiredSize.X;
                size.Y = Math.Max(size.Y, child.DesiredSize.Y);
            }
            return size;
        }

        protected override void ArrangeContent()
        {
            int x = Bounds.X;
            foreach (UIElement child in Children)
            {
                child.Arrange(new Rectangle(x, Bounds.Y, child.DesiredSize.X, Bounds.Height), false);
                x += child.DesiredSize.X;
            }
        }
    }

    /// <summary>
    /// Text in a font (PixGame's DefaultFont unless set), scaled by FontScale.
    /// </summary>
    public class TextBlock : UIElement
    {
        private string text = "";
        private PixFont font;
        private float fontScale = 1f;
        private Point measured;

        public TextBlock()
        {
            Color = PixColor.White;
        }

        /// <summary>
        /// The text; a change of its size asks for a new layout.
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                Remeasure();
            }
        }

        public PixFont Font
        {
            get { return font ?? (PixGame.Instance != null ? PixGame.Instance.DefaultFont : null); }
            set
            {
                font = value;
                Remeasure();
            }
        }

        public float FontScale
        {
            get { return fontScale; }
            set
            {
                fontScale = value;
                Remeasure();
            }
        }

        public PixColor Color { get; set; }

        private void Remeasure()
        {
            Point size = MeasureText(Font, text, fontScale);
            if (size != measured)
            {
                measured = size;
                UserInterfaceManager.RequestLayout();
            }
        }

        protected override Point MeasureContent()
        {
            measured = MeasureText(Font, text, fontScale);
            return measured;
        }

        protected override void DrawContent()
        {
            DrawText(Font, text, Bounds.X, Bounds.Y, fontScale, Color);
        }
    }

    /// <summary>
    /// A named image, scaled by Scale and stretched to its laid-out size.
    /// </summary>
    public class ImageElement : UIElement
    {
        public ImageElement(string imageName)
        {
            Image = PixGame.Instance.GetImage(imageName);
            Scale = 1f;
            Color = PixColor.White;
        }

        public PixImage Image { get; set; }
        public float Scale { get; set; }
        public PixColor Color { get; set; }

        protected override Point MeasureContent()
        {
            return new Point((int)Math.Ceiling(Image.Width * Scale), (int)Math.Ceiling(Image.Height * Scale));
        }

        protected override void DrawContent()
        {
            DrawImage(Image, Bounds, Color);
        }
    }

    /// <summary>
    /// An image drawn as a nine-patch over the element's area (corners a third of the image's
    /// width), tinted by Color.
    /// </summary>
    public class NinePatch : UIElement
    {
        public NinePatch(PixImage image)
        {
            Image = image;
            Color = PixColor.White;
        }

        public PixImage Image { get; set; }
        public PixColor Color { get; set; }

        protected override Point MeasureContent()
        {
            return Image == null ? Point.Zero : new Point(Image.Width, Image.Height);
        }

        protected override void DrawContent()
        {
            DrawNinePatch(Image, Bounds, Color);
        }
    }

    /// <summary>
    /// An on-screen button for a named input: while a touch that started on it stays on it, the
    /// input is held (WasPressed/IsDown/GetAxis see it); lifting the touch on it clicks the input
    /// (WasClicked). Drawn with the engine's "TouchButton" image, dimmed while not touched.
    /// </summary>
    public class TouchButton : UIElement
    {
        private bool tracking;
        private int pressedFrame = -1;

        public TouchButton(string buttonName)
            : this(buttonName, PixGame.Instance.FindImage("TouchButton"))
        {
        }

        /// <summary>
        /// A touch button drawn with another image (for subclasses).
        /// </summary>
        protected TouchButton(string buttonName, PixImage image)
        {
            ButtonName = buttonName;
            Image = image;
            Scale = 1f;
        }

        /// <summary>
        /// The input this button drives.
        /// </summary>
        public string ButtonName { get; private set; }

        public PixImage Image { get; set; }
        public float Scale { get; set; }

        /// <summary>
        /// Whether a touch holds the button in the current frame.
        /// </summary>
        public bool Pressed
        {
            get { return PixGameBase.InputManager != null && pressedFrame == PixGameBase.InputManager.FrameCount; }
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            if (ButtonName == null)
                return;

            bool inside = Bounds.Contains(inputManager.TouchPosition);
            if (inputManager.TouchDown)
            {
                if (!inputManager.TouchWasDown)
                    tracking = inside;
                if (tracking && inside)
                {
                    pressedFrame = inputManager.FrameCount;
                    inputManager.FeedTouchHeld(ButtonName);
                }
            }
            else
            {
                if (inputManager.TouchWasDown && tracking && inside)
                    inputManager.FeedTouchClick(ButtonName);
                tracking = false;
            }
        }

        protected override Point MeasureContent()
        {
            return Image == null ? Point.Zero : new Point((int)Math.Ceiling(Image.Width * Scale), (int)Math.Ceiling(Image.Height * Scale));
        }

        protected override void DrawContent()
        {
            DrawImage(Image, Bounds, Pressed ? PixColor.White : new PixColor(1f, 1f, 1f, 0.5f));
        }
    }

    /// <summary>
    /// A labelled button for a named input: the key that drives the input, then the text, in the
    /// default font on the engine's "ButtonNinePatch" frame. Tapping it clicks the input.
    /// </summary>
    public class DialogButton : TouchButton
    {
        private string text;

        public DialogButton(string buttonName, string text)
            : base(buttonName, PixGame.Instance.FindImage("ButtonNinePatch"))
        {
            this.text = text ?? "";
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                UserInterfaceManager.RequestLayout();
            }
        }

        /// <summary>
        /// What is written on the button: "[key] text".
        /// </summary>
        public string Label
        {
            get
            {
                string key = PixGameBase.InputManager != null && ButtonName != null ? PixGameBase.InputManager.GetInputLabel(ButtonName) : "";
                return key.Length > 0 ? "[" + key + "] " + text : text;
            }
        }

        private int Margin
        {
            get { return (Image != null ? Image.Width / 3 : 0) + Math.Max(2, PixGame.PixelScale / 2); }
        }

        protected override Point MeasureContent()
        {
            Point size = MeasureText(PixGame.Instance.DefaultFont, Label, 1f);
            return new Point(size.X + 2 * Margin, size.Y + 2 * Margin);
        }

        protected override void DrawContent()
        {
            DrawNinePatch(Image, Bounds, Pressed ? new PixColor(0.7f, 0.7f, 0.7f) : PixColor.White);
            DrawText(PixGame.Instance.DefaultFont, Label, Bounds.X + Margin, Bounds.Y + Margin, 1f, Pressed ? PixColor.Yellow : PixColor.White);
        }
    }
}
