using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The gallery owner. In act two she stands on the beach talking on her phone until the
    /// player's painting is hung in her gallery; then she comes in to see it and stays there.
    /// </summary>
    public class ArtGalleryOwner : MovingActor
    {
        public static ArtGalleryOwner Instance { get; private set; }

        private bool onPhone;
        private float talkSeconds = 0;

        public ArtGalleryOwner()
        {
            Instance = this;
            Animation = new PixAnimation(PixGame.Instance.GetImage("ArtGalleryOwner"), 8 * PixGame.PixelScale, 16 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 }, 0, false);
            Animation.AddSequence("Phone", new int[] { 1, 2 }, 2f, true);
            Animation.AddSequence("WalkLeft", new int[] { 3, 4 }, 0, true);
            Animation.AddSequence("WalkRight", new int[] { 5, 6 }, 0, true);
            RunSpeed = 300 * PixGame.PixelScale;
            Depth = 0.65f;
            Name = "Gallery Owner";

            // Until the painting is hung she is on the beach with her phone.
            onPhone = !PixSaveState.HasKey("HungPainting");
            LookAtString = onPhone ? "She won't stop talking\non her phone." : "She runs the gallery.";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence(onPhone ? "Phone" : "Stand");
        }

        /// <summary>
        /// Called as she comes in through the gallery door after the painting is hung. She walks
        /// up to it and likes it, and then the player, frozen since hanging it, can move again.
        /// </summary>
        public void StartPaintingSequence()
        {
            onPhone = false;
            LookAtString = "She runs the gallery.";
            SayText("");

            AdventurePlayer player = AdventureGameState.Instance.Player;
            GoToX(player.X + player.Width + PixGame.PixelScale * 2, () =>
            {
                Animation.PlaySequence("Stand");
                SayText("A masterpiece!", 3f, () =>
                {
                    AdventureGameState.Instance.Player.Unfreeze();
                });
            });
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (onPhone)
            {
                talkSeconds -= secondsElapsed;
                if (talkSeconds < 0)
                {
                    SayText("Blah, blah, blah...", 3f);
                    // Every 4 to 8 seconds.
                    talkSeconds = 4 + PixGame.Random.Next() * 4;
                }
            }
        }
    }
}
