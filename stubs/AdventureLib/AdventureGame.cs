// Part of the replacement of the maker's AdventureLib library, written from the game's callers.
using System;
using PixelEngine;

namespace AdventureLib
{
    /// <summary>
    /// A game built on the adventure library. The "Pause" input opens the game state registered as
    /// "PauseMenu" when the game isn't paused (the game's own Update then pauses it) and closes that
    /// menu when the game is paused with it open (the game then resumes). PauseGame alone opens no
    /// menu, so a popup can pause the game for itself.
    /// </summary>
    public class AdventureGame : PixGame
    {
        public const string PauseMenuStateName = "PauseMenu";

        public AdventureGame(int screenWidth, int screenHeight, bool supportsTouch, bool isTouchOnly)
            : base(screenWidth, screenHeight, supportsTouch, isTouchOnly)
        {
        }

        public static new AdventureGame Instance
        {
            get { return PixGame.Instance as AdventureGame; }
        }

        /// <summary>Whether the bloom look is on (the game dims bright text when it is).</summary>
        public bool BloomEnabled { get; set; }

        /// <summary>Maps every input the adventure, its menus and dialogs use (the engine defaults).</summary>
        public void ConfigureInput()
        {
            if (InputManager == null)
                InputManager = new PixInputManager();
            InputManager.MapDefaultInputs();
        }

        /// <summary>Pushes the "PauseMenu" state over the current one (if it isn't open).</summary>
        public void ShowPauseMenu()
        {
            GameState menu = GetGameState(PauseMenuStateName);
            if (menu == null || menu.IsActive)
                return;
            PushGameState(PauseMenuStateName, false);
        }

        /// <summary>Asks the store for its page of the maker's other games; when it can't be reached,
        /// a popup tells the player so.</summary>
        public void ShowMoreGames()
        {
            if (AppStore.TryOpenMoreGames())
                return;
            PopupGameState popupState = CurrentGameState as PopupGameState ?? AdventureGameState.Instance;
            if (popupState != null)
            {
                popupState.ShowPopup("More Games can't be shown:\nthe store can't be reached.",
                    new DialogInput { Text = "Continue", ButtonName = "ContinueOrBack", CloseOnInput = true });
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The game's Update (after this) toggles the pause on the same click.
            PixInputManager input = InputManager;
            if (input == null || !input.WasClicked("Pause"))
                return;
            GameState menu = GetGameState(PauseMenuStateName);
            if (menu == null)
                return;
            if (!Paused)
            {
                ShowPauseMenu();
            }
            else
            {
                while (menu.IsActive && CurrentGameState != null)
                    PopGameState();
            }
        }
    }
}
