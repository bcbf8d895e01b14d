/*
 * Salesperson actor who stands reading by the counter and, once Cat.Update sends her walking to
 * the room's StartMoveX after the cat escapes, leaves the room and hands control back to the
 * player.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class BookstoreClerk : MovingActor
    {
        public static BookstoreClerk Instance { get; private set; }

        public BookstoreClerk()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage( "BookstoreClerk"), 7 * PixGame.PixelScale, 13 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0, 0, 0, 1, 0, 0, 1 }, .5f, true);
            Animation.AddSequence("WalkLeft", new int[] { 2, 3 }, 0f, true);

            RunSpeed = 500 * PixGame.PixelScale;
            Depth = .8f;

            Instance = this;

            Name = "Salesperson";
            // Either save key switches her look-at text, so the description changes once the story
            // has moved on.
            if(PixSaveState.HasKey("ActOne") || PixSaveState.HasKey("BookInPlace"))
            {
                LookAtString = "Now she's reading a\nvampire mystery...";
            }
            else
            {
                LookAtString = "She's reading a Sci-Fi novel\nby one of my favorite authors!";
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // At or past the exit point she is removed, and the player remarks on the book and is
            // unfrozen.
            if(X <= Room.StartMoveX)
            {
                Room.RemoveObject(this);
                AdventureGameState.Instance.Player.SayText("That Sci-Fi book\nis mine!");
                AdventureGameState.Instance.Player.Unfreeze();

            }
        }
    }
}
