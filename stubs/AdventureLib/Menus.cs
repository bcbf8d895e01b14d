// Part of the replacement of the maker's AdventureLib library, written from the game's callers.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace AdventureLib
{
    /// <summary>One entry of a GameMenu.</summary>
    public class GameMenuItem
    {
        public string Name { get; set; }
        public Action SelectAction { get; set; }
    }

    /// <summary>
    /// A list of items in a frame. MenuUp/MenuDown move the selection ("MenuMove"), Continue or a tap
    /// on an item runs its SelectAction ("MenuSelect"), MenuBack runs the cancel action ("MenuBack").
    /// </summary>
    public class GameMenu : UIElement
    {
        private readonly List<GameMenuItem> items;
        private readonly Action cancelAction;
        private readonly PixImage frame;
        private int pressedRow = -1;

        public GameMenu(List<GameMenuItem> items, Action cancelAction)
        {
            this.items = items ?? new List<GameMenuItem>();
            this.cancelAction = cancelAction;
            PixGame game = PixGame.Instance;
            frame = game.FindImage("MenuNinePatch");
        }

        public int SelectedIndex { get; set; }

        private PixFont Font
        {
            get { return PixGame.Instance.DefaultFont; }
        }

        private int Margin
        {
            get { return (frame != null ? frame.Width / 3 : 0) + PixGame.PixelScale * 2; }
        }

        private int RowHeight
        {
            get { return MeasureText(Font, "Ag", 1f).Y + PixGame.PixelScale; }
        }

        private string Label(int i)
        {
            return (i == SelectedIndex ? "> " : "  ") + (items[i].Name ?? "");
        }

        protected override Point MeasureContent()
        {
            int w = 0;
            for (int i = 0; i < items.Count; i++)
                w = Math.Max(w, MeasureText(Font, "> " + (items[i].Name ?? ""), 1f).X);
            return new Point(w + 2 * Margin, items.Count * RowHeight + 2 * Margin);
        }

        private int RowAt(Vector2 point)
        {
            if (!Bounds.Contains(point))
                return -1;
            int row = ((int)point.Y - Bounds.Y - Margin) / RowHeight;
            return point.Y >= Bounds.Y + Margin && row >= 0 && row < items.Count ? row : -1;
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            if (inputManager.WasClicked("MenuBack"))
            {
                PixGame.Instance.PlaySound("MenuBack");
                inputManager.ClearPressed();
                if (cancelAction != null)
                    cancelAction();
                return;
            }
            if (items.Count == 0)
                return;
            SelectedIndex = Math.Max(0, Math.Min(items.Count - 1, SelectedIndex));

            if (inputManager.WasClicked("MenuUp"))
            {
                SelectedIndex = (SelectedIndex + items.Count - 1) % items.Count;
                PixGame.Instance.PlaySound("MenuMove");
            }
            else if (inputManager.WasClicked("MenuDown"))
            {
                SelectedIndex = (SelectedIndex + 1) % items.Count;
                PixGame.Instance.PlaySound("MenuMove");
            }
            else if (inputManager.WasClicked("Continue"))
            {
                Select(inputManager, SelectedIndex);
            }
            else if (inputManager.TouchDown && !inputManager.TouchWasDown)
            {
                pressedRow = RowAt(inputManager.TouchPosition);
                if (pressedRow >= 0)
                    SelectedIndex = pressedRow;
            }
            else if (!inputManager.TouchDown && inputManager.TouchWasDown)
            {
                int row = RowAt(inputManager.TouchPosition);
                if (row >= 0 && row == pressedRow)
                    Select(inputManager, row);
                pressedRow = -1;
            }
        }

        private void Select(PixInputManager inputManager, int index)
        {
            PixGame.Instance.PlaySound("MenuSelect");
            inputManager.ClearPressed();
            Action action = items[index].SelectAction;
            if (action != null)
                action();
        }

        protected override void DrawContent()
        {
            DrawNinePatch(frame, Bounds, PixColor.White);
            int y = Bounds.Y + Margin;
            for (int i = 0; i < items.Count; i++)
            {
                DrawText(Font, Label(i), Bounds.X + Margin, y, 1f, i == SelectedIndex ? PixColor.Yellow : PixColor.White);
                y += RowHeight;
            }
        }
    }

    /// <summary>
    /// The pause menu ("PauseMenu"): Resume, the game's extra items, How to Play (HowToPlayIntroText
    /// and the controls), More Games, About (AboutDialog.GameNameAndVersion) and, when asked for,
    /// Start Over (after a confirmation: the save is cleared and the adventure starts anew). MenuBack
    /// resumes. It runs while the game is paused, over the paused game.
    /// </summary>
    public class PauseMenuState : PopupGameState
    {
        private readonly GameMenu menu;

        public PauseMenuState(List<GameMenuItem> extraItems, bool showStartOver)
            : base(PixGame.Instance.FindImage("MenuNinePatch"))
        {
            UpdateWhenPaused = true;
            DrawScene = true;

            List<GameMenuItem> items = new List<GameMenuItem>();
            items.Add(new GameMenuItem { Name = "Resume", SelectAction = Resume });
            if (extraItems != null)
                items.AddRange(extraItems);
            items.Add(new GameMenuItem { Name = "How to Play", SelectAction = ShowHowToPlay });
            items.Add(new GameMenuItem { Name = "More Games", SelectAction = ShowMoreGames });
            items.Add(new GameMenuItem { Name = "About", SelectAction = ShowAbout });
            if (showStartOver)
                items.Add(new GameMenuItem { Name = "Start Over", SelectAction = AskStartOver });

            menu = new GameMenu(items, Resume)
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center,
            };
            VerticalStack stack = new VerticalStack()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center,
            };
            stack.Children.Add(new TextBlock() { Text = "Paused", HorizontalAlignment = EHorizontalAlignment.Center, VerticalPadding = PixGame.PixelScale * 2 });
            stack.Children.Add(menu);
            Dock dock = new Dock();
            dock.Children.Add(stack);
            Element = dock;
        }

        /// <summary>The first paragraph of How to Play.</summary>
        public string HowToPlayIntroText { get; set; }

        public override void Start()
        {
            base.Start();
            menu.SelectedIndex = 0;
        }

        /// <summary>Dims the paused game, then draws the menu over it.</summary>
        public override void DrawImages()
        {
            PixGame game = PixGame.Instance;
            game.BeginDraw();
            game.DrawImageScreen(game.SingleWhitePixelImage, 0, 0, new Rectangle(0, 0, game.ScreenWidth, game.ScreenHeight), new PixColor(0f, 0f, 0f, 0.5f), 1f, 1f, 1f);
            game.EndDraw();
            base.DrawImages();
        }

        private static void Resume()
        {
            PixGame game = PixGame.Instance;
            GameState self = game.GetGameState(AdventureGame.PauseMenuStateName);
            while (self != null && self.IsActive && game.CurrentGameState != null)
                game.PopGameState();
            game.ResumeGame();
        }

        private static string Key(string input)
        {
            string label = PixGameBase.InputManager.GetInputLabel(input);
            return label.Length > 0 ? "[" + label + "]" : input;
        }

        private void ShowHowToPlay()
        {
            string text = (HowToPlayIntroText != null ? HowToPlayIntroText + "\n\n" : "")
                + "Walk with " + Key("Left") + " and " + Key("Right") + ".\n"
                + Key("Interact") + " looks, talks and uses things.\n"
                + Key("Item") + " picks up the thing you stand at,\n"
                + "uses what you carry on it, or drops it.\n"
                + Key("Pause") + " pauses the game.";
            ShowPopup(text, new DialogInput { Text = "Back", ButtonName = "ContinueOrBack", CloseOnInput = true });
        }

        private void ShowMoreGames()
        {
            AdventureGame game = AdventureGame.Instance;
            if (game != null)
                game.ShowMoreGames();
        }

        private void ShowAbout()
        {
            ShowPopup(AboutDialog.GameNameAndVersion ?? "", new DialogInput { Text = "Back", ButtonName = "ContinueOrBack", CloseOnInput = true });
        }

        private void AskStartOver()
        {
            ShowPopup("Start over from the beginning?\nAll progress will be lost.",
                new DialogInput { Text = "No", ButtonName = "ContinueOrBack", CloseOnInput = true },
                new DialogInput { Text = "Yes, Start Over", ButtonName = "PurchaseGame", CloseOnInput = true, Action = StartOver });
        }

        /// <summary>Clears the save and starts the adventure state anew from a new game.</summary>
        private static void StartOver()
        {
            PixGame game = PixGame.Instance;
            PixSaveState.Clear();
            PixSaveState.Save();
            game.ResumeGame();
            game.PopAllGameStates();
            AdventureGameState adventure = AdventureGameState.Instance;
            string name = adventure != null && adventure.StateName != null ? adventure.StateName : "InGame";
            game.SetGameState(name);
        }
    }

    /// <summary>
    /// A leaderboard's scores (AppStore.LeaderboardInterface), best first, in a frame. MenuBack closes
    /// the state showing it.
    /// </summary>
    public class LeaderboardDisplay : UIElement
    {
        private const int MaxRows = 10;
        private readonly PixFont font;
        private readonly PixImage ninePatch;
        private string title = "";
        private readonly List<string> rows = new List<string>();

        public LeaderboardDisplay(PixFont font, PixImage ninePatch)
        {
            this.font = font;
            this.ninePatch = ninePatch;
        }

        private PixFont Font
        {
            get { return font ?? PixGame.Instance.DefaultFont; }
        }

        private float FontScale
        {
            get { return Math.Max(1, PixGame.PixelScale / 3); }
        }

        private int Margin
        {
            get { return (ninePatch != null ? ninePatch.Width / 3 : 0) + PixGame.PixelScale * 2; }
        }

        /// <summary>Reads the board's scores (the flag, a friends-only filter, is not offered by the
        /// store).</summary>
        public void LoadLeaderboard(string boardId, bool friendsOnly)
        {
            rows.Clear();
            ILeaderboard board = AppStore.LeaderboardInterface;
            if (board == null)
            {
                title = "";
                return;
            }
            title = board.GetLeaderboardName(boardId);
            foreach (LeaderboardEntry entry in board.GetScores(boardId))
            {
                if (rows.Count == MaxRows)
                    break;
                rows.Add(entry.Rank + ". " + entry.Name + "  " + entry.Score);
            }
            if (rows.Count == 0)
                rows.Add("No scores yet.");
            if (PixGame.Instance.UserInterface != null)
                PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        private string Text
        {
            get { return title + "\n\n" + string.Join("\n", rows); }
        }

        protected override Point MeasureContent()
        {
            Point text = MeasureText(Font, Text, FontScale);
            return new Point(text.X + 2 * Margin, text.Y + 2 * Margin);
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            if (inputManager.WasClicked("MenuBack"))
            {
                PixGame.Instance.PlaySound("MenuBack");
                inputManager.ClearPressed();
                PixGame.Instance.PopGameState();
            }
        }

        protected override void DrawContent()
        {
            DrawNinePatch(ninePatch, Bounds, PixColor.White);
            DrawText(Font, Text, Bounds.X + Margin, Bounds.Y + Margin, FontScale, PixColor.White);
        }
    }

    /// <summary>
    /// An on-screen button for a named input drawn with an image scaled by the pixel scale, at
    /// UnpressedAlpha while not touched. With AllowMultiTouch (the default) a touch that slides onto
    /// it presses it too; without, only a touch that started on it.
    /// </summary>
    public class ScalableTouchButton : TouchButton
    {
        private int heldFrame = -1;

        public ScalableTouchButton(string inputName, string imageName)
            : base(inputName, PixGame.Instance.GetImage(imageName))
        {
            Scale = PixGame.PixelScale;
            AllowMultiTouch = true;
        }

        public static float UnpressedAlpha { get; set; } = 0.5f;

        public bool AllowMultiTouch { get; set; }

        private bool Held
        {
            get { return Pressed || (PixGameBase.InputManager != null && heldFrame == PixGameBase.InputManager.FrameCount); }
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            if (!AllowMultiTouch)
            {
                base.HandleInput(inputManager);
                return;
            }
            bool inside = Bounds.Contains(inputManager.TouchPosition);
            if (inputManager.TouchDown && inside)
            {
                heldFrame = inputManager.FrameCount;
                inputManager.FeedTouchHeld(ButtonName);
            }
            else if (!inputManager.TouchDown && inputManager.TouchWasDown && inside)
            {
                inputManager.FeedTouchClick(ButtonName);
            }
        }

        protected override void DrawContent()
        {
            DrawImage(Image, Bounds, Held ? PixColor.White : new PixColor(1f, 1f, 1f, UnpressedAlpha));
        }
    }
}
