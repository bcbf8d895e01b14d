/*
 * Provides two UI states for browsing high scores. LeaderboardMenu registers three boards, then
 * lists every board the leaderboard interface reports as a menu item, and registers a
 * LeaderboardDisplayState under the name LeaderboardDisplay. Choosing an item loads that board
 * into the display singleton and pushes the display state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;

namespace Vacation
{
    public class LeaderboardMenu : UIGameState
    {
        public LeaderboardMenu()
        {
            Dock dock = new Dock();

            AppStore.LeaderboardInterface.AddLeaderboard("FaceInvaders", "Face Invaders Hi Scores");
            AppStore.LeaderboardInterface.AddLeaderboard("Badger", "Badger Hi Scores");
            AppStore.LeaderboardInterface.AddLeaderboard("KarateBattle", "Karate BATTLE! Hi Scores");
            List<GameMenuItem> menuItems = new List<GameMenuItem>();
            foreach (string id in AppStore.LeaderboardInterface.AllBoardNames)
            {
                // This per-iteration copy makes each SelectAction lambda capture its own board id.
                string boardId = id;
                menuItems.Add(new GameMenuItem() { Name = AppStore.LeaderboardInterface.GetLeaderboardName(boardId), SelectAction = () => ShowLeaderboard(boardId) });
            }

            // The second argument pops this menu off the game-state stack.
            GameMenu gameMenu = new GameMenu(menuItems, () => PixGame.Instance.PopGameState());
            dock.Children.Add(gameMenu);
            dock.Children.Add(new DialogButton("MenuBack", "Back") { HorizontalAlignment = EHorizontalAlignment.Right, VerticalAlignment = EVerticalAlignment.Bottom,
                HorizontalPadding = Math.Max(PixGame.Instance.TitleSafeArea.X, PixGame.PixelScale * 5),
                VerticalPadding = Math.Max(PixGame.Instance.TitleSafeArea.Y, PixGame.PixelScale * 5)
            });

            Element = dock; 

            // Must happen before any ShowLeaderboard call, because that relies on
            // LeaderboardDisplayState.Instance, which the display state's constructor sets.
            PixGame.Instance.AddGameState("LeaderboardDisplay", new LeaderboardDisplayState());
        }

        void ShowLeaderboard(string leaderboardName)
        {
            LeaderboardDisplayState.Instance.LoadLeaderboard(leaderboardName);
            PixGame.Instance.PushGameState("LeaderboardDisplay", false);
        }
    }

    public class LeaderboardDisplayState : UIGameState
    {
        LeaderboardDisplay display;

        /// <summary>
        /// Set by the constructor, so the last constructed display state is the one used.
        /// </summary>
        static LeaderboardDisplayState instance;
        public static LeaderboardDisplayState Instance
        {
            get { return LeaderboardDisplayState.instance; }
            private set { LeaderboardDisplayState.instance = value; }
        }

        public LeaderboardDisplayState()
        {
            Dock dock = new Dock();
            Element = dock;

            display = new LeaderboardDisplay(PixGame.Instance.GetFont("ScoreFont"), PixGame.Instance.GetImage("LeaderboardNinePatch"));
            display.HorizontalAlignment = PixelEngine.EHorizontalAlignment.Center;
            display.VerticalAlignment = PixelEngine.EVerticalAlignment.Center;            
            dock.Children.Add(display);

            dock.Children.Add(new DialogButton("MenuBack", "Back")
            {
                HorizontalAlignment = EHorizontalAlignment.Right,
                VerticalAlignment = EVerticalAlignment.Bottom,
                HorizontalPadding = Math.Max(PixGame.Instance.TitleSafeArea.X, PixGame.PixelScale * 5),
                VerticalPadding = Math.Max(PixGame.Instance.TitleSafeArea.Y, PixGame.PixelScale * 5)                
            });

            Instance = this;
        }

        /// <summary>
        /// Forwards the id to the display widget, with its second argument false.
        /// </summary>
        public void LoadLeaderboard(string leaderboardID)
        {
            display.LoadLeaderboard(leaderboardID, false);
        }
    }
}
