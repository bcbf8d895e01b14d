/*
 * Each test drives one job of the shared game through pad input alone, on the fixture's game
 * thread. It restarts from a save built by NewGame or NewArcadeGame, then presses buttons frame by
 * frame and asserts on the top state, the player's room, what was said and the saved keys. All
 * tests use the one game in the "Game" collection, so each sets up its own start instead of
 * relying on an earlier test. RunPurchased unlocks the cabinets, and J12 uses plain Run to see the
 * trial limits.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using static Vacation.Tests.GameFixture;

namespace Vacation.Tests
{
    /// <summary>One test per job the program offers (shared/gaps/jobs.md section 1), driven by input.</summary>
    [Collection("Game")]
    public class JobTests
    {
        /// <summary>
        /// xUnit passes in the one fixture shared by every class in the "Game" collection.
        /// </summary>
        private readonly GameFixture g;
        public JobTests(GameFixture g) { this.g = g; }

        [Fact]
        public void J1_StartUp_LogoThenIntroLinesThenInGame_AnyInputSkips() => g.Run(() =>
        {
            // Every state is popped first, so the logo is the only state and Top reports it.
            TheGame.PopAllGameStates();
            TheGame.SetGameState("NostaticLogo");
            g.Frames(1);
            Assert.Equal("NostaticLogo", Top);
            // Until gives up after 150 frames (five seconds at 1/30 s), and the next assert then
            // catches a logo that never ended.
            g.Until(() => Top != "NostaticLogo", 150);
            Assert.Equal("IntroScene", Top);
            g.Frames(100);
            Assert.Contains(TheGame.Scene.Objects.OfType<IntroSpeaker>(), s => s.TextBubble.Text.Text == "Are we there yet?");
            // A single Cross during the intro skips straight to InGame.
            g.Press(Cross);
            Assert.Equal("InGame", Top);
        });

        [Fact]
        public void J2_Adventure_ThroughExitAndDoor_TakeLotion_FillItWithCleaningSolution() => g.Run(() =>
        {
            // A save holding Intro and Intro2 starts the player on BeachFront.
            g.NewGame("Intro", "Intro2");
            Assert.Same(Room("BeachFront"), P.Room);
            SuntanLotion lotion = Find<SuntanLotion>();
            // The walk crosses the exit, so the player ends up in Beach.
            g.WalkTo(lotion.MidX);
            Assert.Same(Room("Beach"), P.Room);
            // Square is retried up to 20 times, 15 idle frames apart, and the loop stops as soon
            // as an item is held.
            for (int i = 0; i < 20 && P.Item == null; i++) g.Press(Square, 15);
            Assert.Same(lotion, P.Item);

            // The first door of MainStreet0 leads into the Cafe, as the check after Cross shows.
            g.WalkTo(Room("MainStreet0").Doors[0].MidX);
            g.Press(Cross);
            Assert.Same(Room("Cafe"), P.Room);
            g.WalkTo(Find<CleaningSolution>().MidX);
            g.Press(Square);
            Assert.Equal("Itching Lotion", P.Item.Name);
            Assert.Equal("I almost feel bad about this.\nAlmost...", Said);
        });

        [Fact]
        public void J3_ProgressSavedAndResumed_Intro2PutsThePlayerOnBeachFront() => g.Run(() =>
        {
            // With only Intro saved the game starts in MainStreet2. Clear followed by Load then
            // shows that Intro2 was written to disk.
            g.NewGame("Intro");
            Assert.Same(Room("MainStreet2"), P.Room);
            PixSaveState.Clear();
            PixSaveState.Load();
            Assert.True(PixSaveState.HasKey("Intro2"));

            TheGame.SetGameState("InGame");
            g.Frames(2);
            Assert.Same(Room("BeachFront"), P.Room);
            // The start position is BeachFront's StartX plus 55 pixels multiplied by PixelScale.
            Assert.Equal(Room("BeachFront").StartX + 55 * PixGame.PixelScale, P.X);
        });

        [Fact]
        public void J4_Ending_ReadingStartsCredits_ContinueSkips_ThanksPopupInArcade() => g.Run(() =>
        {
            g.NewGame("Intro", "Intro2", "ActOne", "ActTwo", "ActThree", "FixedChess", "NeighborGone",
                "BrotherDroppedIceCream", "BrotherHasIceCream", "IceCreamTruckSpeakerSilenced");
            g.WalkTo(Find<BeachSpot>().MidX);
            // Cross at the beach spot writes BeatGame at once, and the credits follow within 900
            // frames.
            g.Press(Cross);
            Assert.True(PixSaveState.HasKey("BeatGame"));
            g.Until(() => InGame.Instance.InCredits, 900);
            Assert.True(InGame.Instance.InCredits);

            // Cross skips the credits and lands in the Arcade with the thanks popup.
            g.Press(Cross);
            Assert.False(InGame.Instance.InCredits);
            Assert.Same(Room("Arcade"), P.Room);
            Assert.StartsWith("Thanks for playing!", InGame.Instance.PopupMessage);
        });

        [Fact]
        public void J5_FaceInvaders_ShootScoreQuitAndLeave() => g.RunPurchased(() =>
        {
            // NewArcadeGame also answers the thanks popup, so walking works from the first frame.
            g.NewArcadeGame();
            g.OpenCabinet<CabinetFaceInvaders>("Invaders");
            g.PlayInvadersToGameOver();
            g.LeaveArcade();
            Assert.Same(Room("Arcade"), P.Room);
        });

        [Fact]
        public void J6_Badger_HopUpUntilAllLivesAreLost() => g.RunPurchased(() =>
        {
            BadgerGame game = BadgerGame.Instance;
            g.NewArcadeGame();
            g.OpenCabinet<CabinetBadger>("Badger");
            // Cross followed by 30 idle frames starts a round.
            g.Press(Cross, 30);
            Assert.True(game.InGame);
            g.BadgerHop();
            Assert.Equal(10, game.Score);
            // Holding Up for up to 3000 frames hops into traffic until every life is gone.
            g.Until(() => !game.InGame, 3000, Up);
            Assert.False(game.InGame);
            g.LeaveArcade();
        });

        [Fact]
        public void J7_Karate_RunAndStrikeUntilAllLivesAreLost() => g.RunPurchased(() =>
        {
            KarateGame game = KarateGame.Instance;
            g.NewArcadeGame();
            g.OpenCabinet<CabinetKarate>("Karate");
            g.Press(Cross, 30);
            Assert.True(game.InGame);
            // Past 2000 m the rooms keep spawning 0.4 of the base gap (40 scaled pixels) apart.
            game.Player.X += 3500 * 10 * KarateGame.PixelScale;
            // Waits for rooms to spawn around the new position.
            g.Until(() => game.Scene.Objects.OfType<IRoomObject>().Any(), 900);
            var collections = KarateRoom.Rooms.OfType<StandardRoom>().SelectMany(r => r.SpawnCollections).OfType<IncreasingDifficultySpawnCollection>();
            // Zero gaps are dropped, and every remaining SpawnDeltaBase must be the same single
            // value.
            Assert.Equal(new[] { 40 * KarateGame.PixelScale }, collections.Select(c => c.SpawnDeltaBase).Where(gap => gap != 0).Distinct());
            // Square every 8 frames, up to 400 times, until the round ends.
            for (int i = 0; i < 400 && game.InGame; i++) g.Press(Square, 8);
            Assert.False(game.InGame);
            Assert.True(game.Meters > 0);
            // A hi score opens the initials entry, and three Cross presses get through it before
            // LeaveArcade.
            if (game.IsHiScore(game.Score)) { g.Press(Cross); g.Press(Cross); g.Press(Cross); }
            g.LeaveArcade();
        });

        [Fact]
        public void J8_TheJaw_FirstPlayRemark_SteerDropRoundEndsAndLeave() => g.RunPurchased(() =>
        {
            JawGame game = JawGame.Instance;
            g.NewArcadeGame();
            g.OpenCabinet<CabinetJaw>("TheJaw");
            // Opening The Jaw the first time sets ComplainedAboutJaw, and Cross then starts the
            // round.
            Assert.True(PixSaveState.HasKey("ComplainedAboutJaw"));
            g.Press(Cross);
            Assert.True(game.InGame);
            // The line hangs from the controller's tip to the jaw: drawn over the row halfway between them.
            FishingLine line = game.Scene.Objects.OfType<FishingLine>().Single();
            float tipX = game.JawController.X + game.JawController.Offset.X, jawX = game.Jaw.X + game.Jaw.Offset.X;
            // The row starts one scaled pixel left of the leftmost end and runs three scaled
            // pixels past the gap. For example, with the tip at 100, the jaw at 160 and a scale of
            // 2, left is 98 and width is 66.
            float left = Math.Min(tipX, jawX) - JawGame.PixelScale, midY = (game.JawController.Y + game.JawController.Offset.Y + game.Jaw.Y) / 2;
            int width = (int)(Math.Abs(tipX - jawX) + 3 * JawGame.PixelScale);
            Color[] withLine = RuleTests.PixelRow(left, midY, width);
            // The same row is read with the line hidden and then shown again, so any difference
            // comes from the line itself.
            line.Visible = false;
            Color[] withoutLine = RuleTests.PixelRow(left, midY, width);
            line.Visible = true;
            Assert.NotEqual(withoutLine, withLine);
            float x = game.JawController.X;
            // Holding Right for 8 frames must move the controller right.
            g.Frames(8, Right);
            Assert.True(game.JawController.X > x);
            g.Press(Cross);
            Assert.True(game.JawController.Triggered);
            g.Until(() => !game.InGame, 900);
            Assert.False(game.InGame);
            // Circle alone leaves here, with no 70-frame wait.
            g.Press(Circle);
            Assert.Equal("InGame", Top);
            Assert.Same(Room("Arcade"), P.Room);
        });

        [Fact]
        public void J9_HiScoreEntry_AfterPowerWipe_InitialsTopTheSavedTable_ThenBragToDieterJr() => g.RunPurchased(() =>
        {
            InvaderGame game = InvaderGame.Instance;
            g.NewArcadeGame();
            g.WalkTo(Find<CabinetOutlet>().MidX);
            // Two Cross presses at the outlet wipe the tables, after which every entry is AAA with
            // score 0.
            g.Press(Cross);
            g.Press(Cross);
            Assert.True(game.HiScores.All(s => s.Score == 0 && s.Name == "AAA"));

            g.OpenCabinet<CabinetFaceInvaders>("Invaders");
            g.PlayInvadersToGameOver();
            // Each Down advances the current letter and each Cross confirms it. Two Downs give C,
            // one Down gives B, and the untouched A makes "CBA".
            g.Press(Down); g.Press(Down); g.Press(Cross);
            g.Press(Down); g.Press(Cross);
            g.Press(Cross);
            Assert.Equal(new HiScore { Name = "CBA", Score = game.Score, IsPlayerScore = true }, game.HiScores[0]);
            Assert.Equal("AAA", game.HiScores[1].Name);
            Assert.Equal("Ha! Now *I* have one\nof the Hi Scores!", Said);

            // Reloading from disk shows the table was saved under FaceInvaders0Name.
            PixSaveState.Clear();
            PixSaveState.Load();
            Assert.Equal("CBA", PixSaveState.GetString("FaceInvaders0Name"));

            g.LeaveArcade();
            // After leaving through the Arcade's first door, the kid offers "Brag about Hi Score".
            g.WalkTo(Room("Arcade").Doors[0].MidX);
            g.Press(Cross);
            Assert.Equal("Brag about Hi Score", IceCreamKid.Instance.ActionString);
            g.WalkTo(IceCreamKid.Instance.MidX);
            g.Press(Cross);
            // Waits up to 60 frames for the player's line to appear.
            g.Until(() => Said != "", 60);
            Assert.Equal("I got the Hi Score\nin Face Invaders!", Said);
            // BeatDeiter is saved once the exchange plays out, within 300 frames.
            g.Until(() => PixSaveState.HasKey("BeatDeiter"), 300);
            Assert.Equal("What!?\nImpossible!", IceCreamKid.Instance.TextBubble.Text.Text);
        });

        [Fact]
        public void J10_Leaderboards_ScoreShowsOnItsBoardFromThePauseMenu() => g.RunPurchased(() =>
        {
            BadgerGame game = BadgerGame.Instance;
            g.NewArcadeGame();
            g.OpenCabinet<CabinetBadger>("Badger");
            g.Press(Cross, 30);
            g.BadgerHop();
            Assert.Equal(10, game.Score);
            // Circle opens the quit popup, Square answers it and the 70 frames wait out the
            // game-over screen. The last Circle then leaves the cabinet.
            g.Press(Circle);
            g.Press(Square, 70);
            g.Press(Circle);
            Assert.Equal("InGame", Top);

            g.Press(Start);
            Assert.Equal("PauseMenu", Top);
            // One Down and Cross opens LeaderboardSelect. One more Down and Cross opens the Badger
            // board, as the heading check confirms.
            g.Press(Down); g.Press(Cross);
            Assert.Equal("LeaderboardSelect", Top);
            g.Press(Down); g.Press(Cross);
            Assert.Equal("LeaderboardDisplay", Top);
            var display = ((Dock)LeaderboardDisplayState.Instance.Element).Children.OfType<LeaderboardDisplay>().Single();
            // Text is a non-public instance property, so it is read through reflection.
            string shown = (string)typeof(LeaderboardDisplay).GetProperty("Text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(display);
            Assert.StartsWith("Badger Hi Scores", shown);
            // The extra "\n" lets the score line match even when it is the last line.
            Assert.Contains("You  " + game.Score + "\n", shown + "\n");
        });

        [Fact]
        public void J11_PauseMenu_HowToPlay_Resume_StartOverClearsTheSave() => g.Run(() =>
        {
            g.NewGame("Intro", "Intro2", "ActOne", "FixedChess");
            PauseMenuState menu = (PauseMenuState)TheGame.GetGameState("PauseMenu");
            g.Press(Start);
            Assert.Equal("PauseMenu", Top);
            Assert.True(TheGame.Paused);
            // Two Downs reach the how-to-play entry, and Cross closes its popup.
            g.Press(Down); g.Press(Down); g.Press(Cross);
            Assert.StartsWith("You just want to read a book on the beach.", menu.PopupMessage);
            g.Press(Cross);
            Assert.Null(menu.PopupMessage);
            // Two Ups return to Resume, which unpauses the game.
            g.Press(Up); g.Press(Up); g.Press(Cross);
            Assert.Equal("InGame", Top);
            Assert.False(TheGame.Paused);

            g.Press(Start);
            // Five Downs reach Start over. Square confirms it, which clears the save (ActOne is
            // gone) and restarts in MainStreet2 with the auto-save note.
            for (int i = 0; i < 5; i++) g.Press(Down);
            g.Press(Cross);
            Assert.StartsWith("Start over", menu.PopupMessage);
            g.Press(Square);
            Assert.Equal("InGame", Top);
            PixSaveState.Load();
            Assert.False(PixSaveState.HasKey("ActOne"));
            Assert.Same(Room("MainStreet2"), P.Room);
            Assert.StartsWith("Note: Your progress is auto-saved", InGame.Instance.PopupMessage);
        });

        [Fact]
        public void J12_Trial_JawCoinAndBookstoreShowTheUpsellAndOpenNothing() => g.Run(() =>
        {
            g.NewArcadeGame();
            g.WalkTo(Find<CabinetJaw>().MidX);
            g.Press(Cross);
            Assert.Equal("InGame", Top);
            Assert.StartsWith("Uh oh, you can't play \"The Jaw\"", InGame.Instance.PopupMessage);
            // Square tries the purchase, which fails, and the game stays in trial mode.
            g.Press(Square);
            Assert.StartsWith("The purchase could not be completed", InGame.Instance.PopupMessage);
            Assert.True(TheGame.IsTrialMode);
            g.Press(Cross);

            g.OpenCabinet<CabinetFaceInvaders>("Invaders");
            // Cross at the coin screen shows the mini-game upsell and drops back to InGame.
            g.Press(Cross);
            Assert.Equal("InGame", Top);
            Assert.StartsWith("Uh oh, you can't play mini-games", InGame.Instance.PopupMessage);
            g.Press(Circle);

            g.WalkTo(Room("Arcade").Doors[0].MidX);
            g.Press(Cross);
            // MainStreet1's second door is the Bookstore, which shows its upsell and leaves the
            // player in the street.
            g.WalkTo(Room("MainStreet1").Doors[1].MidX);
            g.Press(Cross);
            Assert.StartsWith("Uh oh, you can't go into the Bookstore", InGame.Instance.PopupMessage);
            Assert.Same(Room("MainStreet1"), P.Room);
        });
    }
}
