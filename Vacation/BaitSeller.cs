using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The bait seller minds his bucket of sardines. When the radio needs fixing he walks over to
    /// it, works on it for a few seconds, and walks back; while he is away from the bucket a
    /// sardine can be taken.
    /// </summary>
    public class BaitSeller : MovingActor
    {
        public static BaitSeller Instance { get; private set; }

        /// <summary>
        /// True from the call to fix the radio until he is back at his bucket.
        /// </summary>
        public bool FixingRadio { get; private set; }

        private float homeX;

        public BaitSeller()
        {
            Instance = this;
            Animation = new PixAnimation(PixGame.Instance.GetImage("BaitSeller"), 8 * PixGame.PixelScale, 15 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 }, 0, false);
            Animation.AddSequence("WalkLeft", new int[] { 1, 2 }, 0, true);
            Animation.AddSequence("WalkRight", new int[] { 3, 4 }, 0, true);
            Animation.AddSequence("Fix", new int[] { 5, 6 }, 3f, true);
            RunSpeed = 300 * PixGame.PixelScale;
            Depth = 0.65f;
            Name = "Bait Seller";
            LookAtString = "He sells bait.";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Stand");
        }

        /// <summary>
        /// Walks to the radio, works on it, calls Radio.Fix and walks back to where he stood.
        /// </summary>
        public void FixRadio()
        {
            if (FixingRadio)
                return;

            FixingRadio = true;
            homeX = X;
            GoToX(Radio.Instance.MidX, () =>
            {
                Animation.PlaySequence("Fix");
                // The empty line is a two-second timer while he works on it.
                SayText("", 2f, () =>
                {
                    Radio.Instance.Fix();
                    GoToX(homeX, () =>
                    {
                        Animation.PlaySequence("Stand");
                        FixingRadio = false;
                    });
                });
            });
        }
    }
}
