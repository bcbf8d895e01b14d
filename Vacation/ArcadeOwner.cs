/*
 * Shows the arcade owner standing still and gives a single greeting when the player talks to him.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class ArcadeOwner : MovingActor
    {
        public ArcadeOwner()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("ArcadeOwner"), 9 * PixGame.PixelScale, 19 * PixGame.PixelScale);
            // A single looping frame keeps him static.
            Animation.AddSequence("Stand", new int[] { 0 }, 1f, true);
            Depth = 0.8f;
            ActionString = "Talk to Deiter";
        }

        public override void Interact(RoomObject entity)
        {
            if (entity is AdventurePlayer)
            {
                SayText("Welcome to\nDeiter's Funhaus!");
            }
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // The Stand sequence starts only after base setup, once he is in the game.
            Animation.PlaySequence("Stand");
        }
    }
}
