/*
 * Runs an arcade mini-game's shell: an attract screen listing five saved high scores, a
 * coin-insert delay before play, in-game score and high-score readouts, and a game-over screen
 * that may collect initials. Update drives a small state machine: while the game-over dock is
 * visible a countdown runs, otherwise when not in game it waits for input or the start delay.
 * StartGame and StopGame swap the scene background and dock visibility, and StopGame decides
 * whether initials entry is shown. Scores are kept in a fixed five-slot array sorted from highest
 * down, and are written to PixSaveState under keys built from the short name and slot index.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    /// <summary>
    /// One high-score table entry; as a struct it is stored by value in the HiScores array, so
    /// fields are edited in place through the array index.
    /// </summary>
    public struct HiScore
    {
        public string Name;
        public int Score;
        public bool IsPlayerScore;

        /// <summary>
        /// Builds an entry with the given score, a fixed default name and the player flag off.
        /// </summary>
        public HiScore(int score)
        {
            Name = "DJR";
            Score = score;
            IsPlayerScore = false;
        }
    }

    public class HiScoreGameState : ArcadeGameState
    {
        private Dock attractDock;
        private VerticalStack hiScoreStack;
        private Dock gameOverDock;
        private ArcadeTextBlock gameOverText;
        private HiScoreEntryUI hiScoreEntryUI;
        private Dock hiScoreEntryDock;
        private ArcadeTextBlock scoreText;
        private ArcadeTextBlock hiScoreText;
        PixDrawable attractBackground;
        protected PixDrawable gameBackground;
        /// <summary>
        /// Remaining delay after a coin is inserted; while above zero Update counts it down and
        /// starts the game when it reaches zero.
        /// </summary>
        private float startSeconds;
        /// <summary>
        /// Countdown for the game-over screen, set to 60 seconds when initials are being entered
        /// and 2 seconds otherwise.
        /// </summary>
        private float gameOverSeconds;

        /// <summary>
        /// Starts at -1 so that the first assignment of 0 in StartGame differs and refreshes the
        /// score text.
        /// </summary>
        private int score = -1;

        public int Score
        {
            get { return score; }
            // Only a changed value updates the display; text is zero-padded to five digits, so 42
            // shows as "00042". The high-score readout follows the score only once it beats the
            // current top entry.
            set
            {
                if (score != value)
                {
                    score = value;
                    scoreText.Text = score.ToString("00000");
                    if (score > HiScores[0].Score)
                    {
                        hiScoreText.Text = score.ToString("00000");
                    }
                }
            }
        }

        private string shortName;

        public HiScore[] HiScores { get; private set; }

        public HiScoreGameState(string shortName, string name, int width, int height) : this(shortName, name, width, height, PixColor.Black, PixColor.Black)
        {

        }

        public HiScoreGameState(string shortName, string name, int width, int height, PixColor attractBackgroundColor, PixColor gameBackgroundColor) : base(shortName, name, width, height)
        {
            this.shortName = shortName;
            scene = new PixPixelScene();

            // Five slots, which ShowAttract also assumes when it lists entries; until LoadScores
            // or AddScore fills them they hold default structs with score 0.
            HiScores = new HiScore[5];

            attractBackground = new PixDrawable(PixGame.Instance.SingleWhitePixelImage);
            attractBackground.Color = attractBackgroundColor;
            attractBackground.DrawAbsolute = true;
            attractBackground.SrcRectangle = new Rectangle(0, 0, ArcadeScreenRectangle.Width, ArcadeScreenRectangle.Height);
            attractBackground.X = ArcadeScreenRectangle.X;
            attractBackground.Y = ArcadeScreenRectangle.Y;

            gameBackground = new PixDrawable(PixGame.Instance.SingleWhitePixelImage);
            gameBackground.Color = gameBackgroundColor;
            gameBackground.Depth = 0.99f;
            gameBackground.DrawAbsolute = true;
            gameBackground.SrcRectangle = new Rectangle(0, 0, ArcadeScreenRectangle.Width, ArcadeScreenRectangle.Height);
            gameBackground.X = ArcadeScreenRectangle.X;
            gameBackground.Y = ArcadeScreenRectangle.Y;

            attractDock = new Dock();
            attractDock.HorizontalAlignment = EHorizontalAlignment.Center;
            attractDock.VerticalAlignment = EVerticalAlignment.Center;
            // With centre alignment this leaves a margin of two arcade pixels on each side.
            attractDock.Width = ArcadeScreenRectangle.Width - (ArcadePixelScale * 4);
            attractDock.Height = ArcadeScreenRectangle.Height - (ArcadePixelScale * 4);
            mainDock.Children.Add(attractDock);

            VerticalStack attractStack = new VerticalStack();
            attractStack.HorizontalAlignment = EHorizontalAlignment.Stretch;
            attractStack.VerticalAlignment = EVerticalAlignment.Center;
            attractStack.Children.Add(new ImageElement(shortName + "Logo") { HorizontalAlignment = EHorizontalAlignment.Center, Scale = 2 });
            attractStack.Children.Add(new ArcadeTextBlock("\n\nHi Scores\n") { HorizontalAlignment = EHorizontalAlignment.Center });
            hiScoreStack = new VerticalStack();
            hiScoreStack.HorizontalAlignment = EHorizontalAlignment.Center;
            attractStack.Children.Add(hiScoreStack);
            attractStack.Children.Add(new ArcadeTextBlock("\n\n\nInsert Coin") { HorizontalAlignment = EHorizontalAlignment.Center });
            attractDock.Children.Add(attractStack);

            VerticalStack scoreStack = new VerticalStack();
            scoreStack.Children.Add( new ArcadeTextBlock("Score"));
            scoreText = new ArcadeTextBlock();
            scoreStack.Children.Add(scoreText);
            arcadeDock.Children.Add(scoreStack);
            VerticalStack hiScoreLabelStack = new VerticalStack();
            hiScoreLabelStack.HorizontalAlignment = EHorizontalAlignment.Right;
            arcadeDock.Children.Add(hiScoreLabelStack);
            hiScoreLabelStack.Children.Add(new ArcadeTextBlock("Hi Score"));
            hiScoreText = new ArcadeTextBlock();
            hiScoreLabelStack.Children.Add(hiScoreText);

            gameOverDock = new Dock();
            gameOverDock.HorizontalAlignment = EHorizontalAlignment.Center;
            gameOverDock.VerticalAlignment = EVerticalAlignment.Center;
            gameOverDock.Width = ArcadeScreenRectangle.Width - (ArcadePixelScale * 4);
            gameOverDock.Height = ArcadeScreenRectangle.Height - (ArcadePixelScale * 4);
            mainDock.Children.Add(gameOverDock);

            VerticalStack gameOverStack = new VerticalStack();
            gameOverStack.HorizontalAlignment = EHorizontalAlignment.Center;
            gameOverStack.VerticalAlignment = EVerticalAlignment.Center;
            gameOverDock.Children.Add(gameOverStack);
            gameOverText = new ArcadeTextBlock("Game Over");
            gameOverText.HorizontalAlignment = EHorizontalAlignment.Center;
            gameOverText.VerticalAlignment = EVerticalAlignment.Center;
            gameOverStack.Children.Add(gameOverText);
            hiScoreEntryUI = new HiScoreEntryUI();
            // When the player finishes entering initials, the private AddScore commits them with
            // the current Score.
            hiScoreEntryUI.FinishAction = AddScore;
            hiScoreEntryUI.HorizontalAlignment = EHorizontalAlignment.Center; 
            gameOverStack.Children.Add(hiScoreEntryUI);

            hiScoreEntryDock = new Dock();
            hiScoreEntryDock.Visible = false;
            hiScoreEntryDock.HorizontalAlignment = EHorizontalAlignment.Stretch;
            // Padding is the larger of the title-safe inset and two pixels, so touch buttons stay
            // inside the safe area.
            hiScoreEntryDock.HorizontalPadding = Math.Max(PixGame.Instance.TitleSafeArea.X, PixGame.PixelScale * 2);
            hiScoreEntryDock.VerticalAlignment = EVerticalAlignment.Stretch;
            hiScoreEntryDock.VerticalPadding = Math.Max(PixGame.Instance.TitleSafeArea.Y, PixGame.PixelScale * 2);
            mainDock.Children.Add(hiScoreEntryDock);
            VerticalStack arrowStack = new VerticalStack();
            arrowStack.HorizontalAlignment = EHorizontalAlignment.Left;
            arrowStack.VerticalAlignment = EVerticalAlignment.Top;
            hiScoreEntryDock.Children.Add(arrowStack);
            arrowStack.Children.Add(new ScalableTouchButton("MenuUp", "ArrowUp"));
            arrowStack.Children.Add(new ScalableTouchButton("MenuDown", "ArrowDown"));
            hiScoreEntryDock.Children.Add(new ScalableTouchButton("ArcadeButton1", "ArrowRight") { HorizontalAlignment = EHorizontalAlignment.Right, VerticalAlignment = EVerticalAlignment.Top });

            arcadeButtonDock.Children.Add(new ScalableTouchButton("ArcadeQuit", "ArrowBack") { HorizontalAlignment = EHorizontalAlignment.Left, VerticalAlignment = EVerticalAlignment.Bottom });
        }

        public override void Initialize()
        {
            scene.AddObject(attractBackground);
            // The attract background is added here, while StartGame and StopGame later swap it out
            // for the game background and back.
            ShowAttract();
        }

        public override void Start()
        {
            base.Start();
            // The leaderboard button is shown only when a leaderboard service exists and the game
            // is not in trial mode.
            if( AppStore.LeaderboardInterface != null)
                leaderboardButton.Visible = !PixGame.Instance.IsTrialMode;
        }

        public void EnsureDeiterHiScore()
        {
            // If the top slot does not hold the default name, a new entry with that name is
            // inserted above it. The bonus is 100 plus 0 to 190 in steps of 10; for example a top
            // score of 1200 with Random.Next returning 7 gives 1370, which always lands in slot 0.
            if (HiScores[0].Name != "DJR")
            {
                AddScore(HiScores[0].Score + 100 + PixGameBase.Random.Next(20) * 10, "DJR", false);
            }
        }

        /// <summary>
        /// Commits the player's entry, hides the entry UI and returns to the attract screen. It
        /// then makes the player remark once on holding the top score, but only when the save state
        /// shows "ActThree" set and neither "BeatDeiter" nor "BraggedAboutScore" set.
        /// </summary>
        private void AddScore()
        {
            AddScore(Score, hiScoreEntryUI.Initials, true);
            hiScoreEntryUI.Visible = false;
            hiScoreEntryDock.Visible = false;
            ShowAttract();
            if(PixSaveState.HasKey("ActThree") && !PixSaveState.HasKey("BeatDeiter") && !PixSaveState.HasKey("BraggedAboutScore"))
            {
                if(HiScores[0].IsPlayerScore)
                {
                    AdventureGameState.Instance.Player.SayText("Ha! Now *I* have one\nof the Hi Scores!");
                    PixSaveState.SetBool("BraggedAboutScore", true);
                }
            }
        }

        /// <summary>
        /// Inserts into the descending table at the first slot whose score is less than or equal to
        /// the new one, shifts lower entries down one place and drops the last, then saves. For
        /// example, adding 300 to [500,400,300,200,100] gives [500,400,300,300,200]. A score below
        /// every entry changes nothing but is still saved.
        /// </summary>
        public void AddScore(int score, string name, bool isPlayer)
        {
            for( int x = 0; x < HiScores.Length; x++)
            {
                if (score >= HiScores[x].Score)
                {
                    // Shifting is skipped for the last slot, where there is nothing below to move.
                    if (x < HiScores.Length - 1)
                    {
                        Array.Copy(HiScores, x, HiScores, x + 1, HiScores.Length - (x + 1));
                    }
                    HiScores[x].Score = score;
                    HiScores[x].Name = name;
                    HiScores[x].IsPlayerScore = isPlayer;
                    break;
                }
            }
            SaveScores();
        }

        /// <summary>
        /// A tie with the lowest entry counts as a high score, which matches the &gt;= comparison
        /// AddScore uses to insert.
        /// </summary>
        public bool IsHiScore(int score)
        {
            return score >= HiScores[HiScores.Length - 1].Score;
        }

        /// <summary>
        /// Each slot is written under three keys made of the short name, the slot index and a field
        /// name, and the save state is flushed to storage at the end.
        /// </summary>
        public void SaveScores()
        {
            for (int x = 0; x < HiScores.Length; x++)
            {
                PixSaveState.SetInt(shortName + x + "Score", HiScores[x].Score);
                PixSaveState.SetString(shortName + x + "Name", HiScores[x].Name);
                PixSaveState.SetBool(shortName + x + "IsPlayerScore", HiScores[x].IsPlayerScore);
            }

            PixSaveState.Save();
        }

        /// <summary>
        /// Returns false and leaves the table untouched when no slot-0 score key exists, for
        /// example when nothing has been saved yet. Otherwise every slot is cleared and then read
        /// back from the keys SaveScores writes.
        /// </summary>
        public bool LoadScores()
        {
            if (!PixSaveState.HasKey(shortName + "0Score"))
                return false;
            for (int x = 0; x < HiScores.Length; x++)
            {
                HiScores[x].Score = 0;
                HiScores[x].Name = "";
                HiScores[x].IsPlayerScore = false;

                PixSaveState.TryGetInt(shortName + x + "Score", out HiScores[x].Score);
                PixSaveState.TryGetString(shortName + x + "Name", out HiScores[x].Name);
                PixSaveState.TryGetBool(shortName + x + "IsPlayerScore", out HiScores[x].IsPlayerScore);
            }
            return true;
        }

        /// <summary>
        /// Clears pending presses before Update next reads input, hides the game-over dock,
        /// refreshes the top-score readout from slot 0 and rebuilds the five list rows, then asks
        /// for a layout pass so the new rows are positioned.
        /// </summary>
        private void ShowAttract()
        {
            PixGameBase.InputManager.ClearPressed();
            gameOverDock.Visible = false; 
            uiDock.Visible = true;
            attractDock.Visible = true;
            hiScoreText.Text = HiScores[0].Score.ToString("00000");
            hiScoreStack.Children.Clear();
            for (int x = 0; x < 5; x++)
            {
                // Each row reads as rank, name and padded score, e.g. "1: ABC  01370".
                hiScoreStack.Children.Add(new ArcadeTextBlock((x + 1).ToString() + ": " + HiScores[x].Name + "  " + HiScores[x].Score.ToString("00000")));
            }
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        /// <summary>
        /// Mutes the arcade room's music, replaces the attract background with the game background,
        /// hides the attract UI and resets the score to 0.
        /// </summary>
        public override void StartGame()
        {
            base.StartGame();
            (AdventureGameState.Instance.GetRoom("Arcade") as Arcade).ArcadeMusic.SetVolume(0);
            scene.RemoveAllObjects();
            scene.AddObject(gameBackground);
            attractDock.Visible = false;
            uiDock.Visible = false;
            Score = 0;
        }

        /// <summary>
        /// Restores the attract background and the arcade music at volume 0.3, then shows the
        /// game-over screen. A qualifying score opens initials entry with a 60-second limit,
        /// showing touch arrows only when touch controls are enabled; any other score shows "Game
        /// Over" for 2 seconds. The final score is also sent to the leaderboard when one is
        /// available.
        /// </summary>
        public override void StopGame()
        {
            scene.RemoveAllObjects();
            scene.AddObject(attractBackground);
            InGame = false;
            arcadeDock.Visible = false;
            arcadeButtonDock.Visible = false;
            (AdventureGameState.Instance.GetRoom("Arcade") as Arcade).ArcadeMusic.SetVolume(.3f);
            gameOverDock.Visible = true;
            if (IsHiScore(Score))
            {
                hiScoreEntryUI.Visible = true;
                hiScoreEntryDock.Visible = ShowTouchControls; 
                hiScoreEntryUI.Start();
                gameOverSeconds = 60.0f;
            }
            else
            {
                hiScoreEntryUI.Visible = false;
                hiScoreEntryDock.Visible = false;
                gameOverSeconds = 2;
            }
            if( AppStore.LeaderboardInterface != null)
            {
                AppStore.LeaderboardInterface.SetScore(shortName, Score.ToString());
            }
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        public void GameOver()
        {
            StopGame();
        }

        /// <summary>
        /// When the game-over countdown runs out, any visible initials entry is committed as typed,
        /// otherwise the attract screen returns. While out of game, inserting a coin starts a
        /// 0.75-second delay before StartGame; in trial mode the state is popped instead and an
        /// upsell is shown. The other inputs open leaderboard selection, but only if its button is
        /// visible, or leave the arcade.
        /// </summary>
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (gameOverDock.Visible)
            {
                gameOverSeconds -= secondsElapsed;
                if (gameOverSeconds < 0)
                {
                    if (hiScoreEntryUI.Visible)
                    {
                        AddScore();
                    }
                    else
                    {
                        ShowAttract();
                    }
                }
            }
            else if (!InGame)
            {
                if (startSeconds > 0)
                {
                    startSeconds -= secondsElapsed;
                    if (startSeconds <= 0)
                    {
                        StartGame();
                    }
                }
                else
                {
                    if (startSeconds <= 0 && PixGameBase.InputManager.WasClicked("ArcadeButton1"))
                    {
                        if (PixGame.Instance.IsTrialMode )
                        {
                            PixGame.Instance.PopGameState();
                            AdventureGameState.Instance.ShowUpsell(AdventureGameState.Instance.Player, "Uh oh, you can't play mini-games");
                        }
                        else
                        {
                            PixGame.Instance.PlaySound("CoinInsert");
                            startSeconds = 0.75f;
                        }
                    }
                    else if (PixGameBase.InputManager.WasClicked("ArcadeButton2") && leaderboardButton.Visible)
                    {
                        PixGame.Instance.PushGameState("LeaderboardSelect", false);
                    }
                    else if (PixGameBase.InputManager.WasClicked("ArcadeQuit"))
                    {
                        PixGame.Instance.PopGameState();
                    }
                }

            }

        }
    }
}
