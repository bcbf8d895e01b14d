// Replaces the maker's PixelEngine library (which is not available): the game states with a user
// interface (UIGameState, PopupGameState and its DialogInput), the studio logo state, the
// full-screen fade and the fading title lines, rebuilt from how the game calls them.

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// The game's name and version, shown by the pause menu's About item.
    /// </summary>
    public static class AboutDialog
    {
        public static string GameNameAndVersion { get; set; }
    }

    /// <summary>
    /// A game state with a user interface: the Element tree, laid out over the screen, gets the
    /// state's input and is drawn over the scenes. With DrawScene false (the default) the state
    /// covers what lies below it (scenes and lower states) with PixGame's BackgroundColor; with
    /// DrawScene true they show behind its interface.
    /// </summary>
    public class UIGameState : GameState
    {
        private UIElement element;

        public UIGameState()
        {
        }

        /// <summary>
        /// The root element; it fills the screen.
        /// </summary>
        public UIElement Element
        {
            get { return element; }
            set
            {
                element = value;
                UserInterfaceManager.RequestLayout();
            }
        }

        public bool DrawScene { get; set; }

        public override void Start()
        {
            base.Start();
            UserInterfaceManager.RequestLayout();
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            if (element != null && element.Visible)
                element.HandleInput(inputManager);
        }

        /// <summary>
        /// Lays out the interface over the screen (PixGame.UserInterface calls it).
        /// </summary>
        internal virtual void LayoutUserInterface(Rectangle screen)
        {
            if (element != null)
                element.Layout(screen, true);
        }

        public override void DrawImages()
        {
            base.DrawImages();
            PixGame game = PixGame.Instance;
            game.BeginDraw();
            if (!DrawScene)
                game.DrawImageScreen(game.SingleWhitePixelImage, 0, 0, new Rectangle(0, 0, game.ScreenWidth, game.ScreenHeight), game.BackgroundColor, 1f, 1f, 1f);
            if (element != null)
                element.Draw();
            game.EndDraw();
        }
    }

    /// <summary>
    /// One button of a popup: its label, the input that presses it, what it does, and whether the
    /// popup closes.
    /// </summary>
    public class DialogInput
    {
        public string Text { get; set; }
        public string ButtonName { get; set; }
        public Action Action { get; set; }
        public bool CloseOnInput { get; set; }
    }

    /// <summary>
    /// A UI state that can show modal popups: a message in a nine-patch box with one DialogButton
    /// per DialogInput, centred over a dimmed screen. While a popup shows, only its buttons get
    /// input (also while the game is paused): a button's input (key or tap) is consumed, closes
    /// the popup when CloseOnInput is set, and runs its Action. A button without CloseOnInput
    /// leaves the popup up as long as its Action keeps the game paused; if the Action resumes the
    /// game, the popup closes too. Popups shown while one is up wait their turn. Stopping the
    /// state drops its popups.
    /// </summary>
    public class PopupGameState : UIGameState
    {
        private class Popup
        {
            public string Message;
            public DialogInput[] Inputs;
            public Dock Root;
            public List<DialogButton> Buttons = new List<DialogButton>();
            public int ShownFrame;
        }

        private readonly PixImage popupNinePatch;
        private readonly Queue<Popup> waiting = new Queue<Popup>();
        private Popup current;

        public PopupGameState(PixImage popupNinePatch)
        {
            this.popupNinePatch = popupNinePatch;
        }

        /// <summary>
        /// Whether a popup is showing (it takes the state's input).
        /// </summary>
        public bool IsPopupShowing
        {
            get { return current != null; }
        }

        /// <summary>
        /// The message of the popup showing, or null.
        /// </summary>
        public string PopupMessage { get; private set; }

        public void ShowPopup(string message, params DialogInput[] inputs)
        {
            Popup popup = BuildPopup(message ?? "", inputs ?? new DialogInput[0]);
            if (current == null)
                Open(popup);
            else
                waiting.Enqueue(popup);
        }

        private Popup BuildPopup(string message, DialogInput[] inputs)
        {
            int margin = Math.Max(4, PixGame.PixelScale * 2);
            int corner = popupNinePatch != null ? popupNinePatch.Width / 3 : 0;

            Popup popup = new Popup();
            popup.Message = message;
            popup.Inputs = inputs;
            popup.Root = new Dock()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center,
            };
            if (popupNinePatch != null)
            {
                popup.Root.Children.Add(new NinePatch(popupNinePatch)
                {
                    HorizontalAlignment = EHorizontalAlignment.Stretch,
                    VerticalAlignment = EVerticalAlignment.Stretch,
                });
            }

            VerticalStack content = new VerticalStack()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center,
                HorizontalPadding = corner + margin,
                VerticalPadding = corner + margin,
            };
            popup.Root.Children.Add(content);
            content.Children.Add(new TextBlock() { Text = message, HorizontalAlignment = EHorizontalAlignment.Center });

            HorizontalStack buttons = new HorizontalStack()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalPadding = margin / 2,
            };
            content.Children.Add(buttons);
            foreach (DialogInput input in inputs)
            {
                if (input == null)
                    continue;
                DialogButton button = new DialogButton(input.ButtonName, input.Text) { HorizontalPadding = margin / 2, VerticalPadding = margin / 2 };
                buttons.Children.Add(button);
                popup.Buttons.Add(button);
            }
            return popup;
        }

        private void Open(Popup popup)
        {
            current = popup;
            PopupMessage = popup != null ? popup.Message : null;
            if (popup != null)
            {
                PixInputManager input = PixGameBase.InputManager;
                // The press that opened the popup (this frame's) must not also answer it.
                popup.ShownFrame = input != null ? input.FrameCount : 0;
            }
            UserInterfaceManager.RequestLayout();
        }

        private void CloseCurrent()
        {
            Open(waiting.Count > 0 ? waiting.Dequeue() : null);
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            if (current == null)
            {
                base.HandleInput(inputManager);
                return;
            }

            Popup popup = current;
            foreach (DialogButton button in popup.Buttons)
                button.HandleInput(inputManager);

            if (inputManager.FrameCount == popup.ShownFrame)
                return;

            foreach (DialogInput input in popup.Inputs)
            {
                if (input == null || input.ButtonName == null)
                    continue;
                if (inputManager.WasClicked(input.ButtonName))
                {
                    inputManager.ClearPressed();
                    if (input.CloseOnInput && current == popup)
                        CloseCurrent();
                    if (input.Action != null)
                        input.Action();
                    // Without CloseOnInput the popup stays while its Action keeps the game paused
                    // (the action moves on by itself); an action that resumes the game ends it.
                    if (!input.CloseOnInput && current == popup && !PixGame.Instance.Paused)
                        CloseCurrent();
                    break;
                }
            }
        }

        public override void Stop()
        {
            base.Stop();
            waiting.Clear();
            current = null;
            PopupMessage = null;
        }

        internal override void LayoutUserInterface(Rectangle screen)
        {
            base.LayoutUserInterface(screen);
            if (current != null)
                current.Root.Layout(screen, false);
        }

        public override void DrawImages()
        {
            base.DrawImages();
            if (current == null)
                return;

            PixGame game = PixGame.Instance;
            game.BeginDraw();
            game.DrawImageScreen(game.SingleWhitePixelImage, 0, 0, new Rectangle(0, 0, game.ScreenWidth, game.ScreenHeight), new PixColor(0f, 0f, 0f, 0.4f), 1f, 1f, 1f);
            current.Root.Draw();
            game.EndDraw();
        }
    }

    /// <summary>
    /// The studio logo (the engine image "NostaticLogo") on black: it fades in, stays, fades out,
    /// then sets the next state; any start/skip input or a tap moves on at once.
    /// </summary>
    public class NostaticLogoState : GameState
    {
        private const float FadeSeconds = 0.5f;
        private const float ShowSeconds = 2.5f;

        private readonly string nextState;
        private readonly int pixelScale;
        private float seconds;
        private bool leaving;

        public NostaticLogoState(string nextState, int pixelScale)
        {
            this.nextState = nextState;
            this.pixelScale = Math.Max(1, pixelScale);
        }

        public override void Start()
        {
            base.Start();
            seconds = 0;
            leaving = false;
            PixGame.Instance.BackgroundColor = PixColor.Black;
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            if (inputManager.GetInitialInput() || (inputManager.TouchDown && !inputManager.TouchWasDown))
                Leave();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            seconds += secondsElapsed;
            if (seconds >= ShowSeconds)
                Leave();
        }

        private void Leave()
        {
            if (leaving)
                return;
            leaving = true;
            // The input that skipped the logo must not also skip the next state.
            PixGameBase.InputManager.ClearPressed();
            PixGame.Instance.SetGameState(nextState);
        }

        public override void DrawImages()
        {
            base.DrawImages();
            PixGame game = PixGame.Instance;
            PixImage logo = game.FindImage("NostaticLogo");
            if (logo == null)
                return;

            // The logo at the pixel scale, or smaller if that would not fit the screen.
            int scale = pixelScale;
            while (scale > 1 && logo.Width * scale > game.ScreenWidth * 9 / 10)
                scale--;

            float alpha = Math.Min(1f, Math.Min(seconds / FadeSeconds, (ShowSeconds - seconds) / FadeSeconds));
            if (alpha <= 0)
                return;

            float x = (float)Math.Floor((game.ScreenWidth - logo.Width * scale) / 2f);
            float y = (float)Math.Floor((game.ScreenHeight - logo.Height * scale) / 2f);
            game.BeginDraw();
            game.DrawImageScreen(logo, x, y, new Rectangle(0, 0, logo.Width, logo.Height), new PixColor(1f, 1f, 1f, alpha), scale, scale, 0.5f);
            game.EndDraw();
        }
    }

    /// <summary>
    /// A full-screen colour over the scene it is added to (drawn at its depth, in screen space).
    /// CurrentValue is 0 when the colour covers everything and 1 when the scene is clear; it
    /// starts covered. FadeIn/FadeOut move it to 1/0 over the given seconds as the scene updates.
    /// </summary>
    public class ScreenFade : PixDrawable
    {
        private float target;
        private float rate;

        public ScreenFade(PixColor color, float depth)
        {
            Color = color;
            Depth = depth;
            DrawAbsolute = true;
            CurrentValue = 0;
            target = 0;
        }

        public float CurrentValue { get; private set; }

        public void FadeIn(float seconds)
        {
            MoveTo(1f, seconds);
        }

        public void FadeOut(float seconds)
        {
            MoveTo(0f, seconds);
        }

        private void MoveTo(float value, float seconds)
        {
            target = value;
            if (seconds <= 0)
            {
                CurrentValue = value;
                rate = 0;
            }
            else
            {
                rate = 1f / seconds;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (CurrentValue < target)
                CurrentValue = Math.Min(target, CurrentValue + rate * secondsElapsed);
            else if (CurrentValue > target)
                CurrentValue = Math.Max(target, CurrentValue - rate * secondsElapsed);
        }

        public override void Draw()
        {
            float cover = 1f - CurrentValue;
            if (!Visible || cover <= 0)
                return;
            PixGame game = PixGame.Instance;
            PixColor color = new PixColor(Color.R, Color.G, Color.B, Color.A * cover);
            Rectangle src = new Rectangle(0, 0, game.ScreenWidth, game.ScreenHeight);
            PixScene target = DrawTarget;
            if (target != null)
                target.DrawImageAbsolute(game.SingleWhitePixelImage, 0, 0, Depth, ref src, color, 1f);
            else
                game.DrawImageScreen(game.SingleWhitePixelImage, 0, 0, src, color, 1f, 1f, Depth);
        }
    }

    /// <summary>
    /// Title lines shown one after another at (X, Y) in screen space, in the default font: each
    /// fades in, stays and fades out within ShowSeconds. Finished turns true after the last one;
    /// adding it to a scene starts it from the first line.
    /// </summary>
    public class FadeCredits : PixDrawable
    {
        private float seconds;

        public FadeCredits()
        {
            ShowSeconds = 2;
            Credits = new string[0];
            DrawAbsolute = true;
            Depth = 0.05f;
        }

        public float ShowSeconds { get; set; }
        public string[] Credits { get; set; }
        public bool Finished { get; private set; }

        public override void AddedToGame()
        {
            base.AddedToGame();
            seconds = 0;
            Finished = false;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (Finished)
                return;
            seconds += secondsElapsed;
            int count = Credits != null ? Credits.Length : 0;
            if (ShowSeconds <= 0 || seconds >= ShowSeconds * count)
                Finished = true;
        }

        public override void Draw()
        {
            if (!Visible || Finished || Credits == null || ShowSeconds <= 0)
                return;
            int index = (int)(seconds / ShowSeconds);
            if (index < 0 || index >= Credits.Length)
                return;
            PixFont font = PixGame.Instance.DefaultFont;
            if (font == null)
                return;

            float t = seconds - index * ShowSeconds;
            float fade = Math.Min(0.5f, ShowSeconds / 4f);
            float alpha = Math.Min(1f, Math.Min(t / fade, (ShowSeconds - t) / fade));
            if (alpha <= 0)
                return;
            PixColor color = new PixColor(Color.R, Color.G, Color.B, Color.A * alpha);
            font.Draw(Credits[index], X, Y, color, Scale, Depth, DrawTarget, DrawAbsolute);
        }
    }
}
