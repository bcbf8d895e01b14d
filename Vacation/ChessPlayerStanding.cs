/*
 * Standing chess player who rages and shouts random complaints until the ChessPiece object touches
 * him. He then cheers and removes the piece, and when his cheer line finishes he removes himself
 * and resumes ChessGame.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class ChessPlayerStanding : Speaker
    {
        float speakSeconds;
        bool playerCommented;

        private RandomBucket<string> speechBucket = new RandomBucket<string>();

        public ChessPlayerStanding()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage( "ChessPlayerStanding"), 8 * PixGame.PixelScale, 15 * PixGame.PixelScale);
            Animation.AddSequence("Rage", new int[] { 0, 0, 0, 1, 0, 1 }, 1f, true);
            Animation.AddSequence("Cheer", new int[] { 1 }, 1f, true);

            speechBucket.Add("Give that piece back!");
            speechBucket.Add("We can't play\nwithout that piece!");
            speechBucket.Add("Blasted Seagull!");
            speechBucket.Add("Our game is ruined!");
            speechBucket.Add("$@*#&!");

            Name = "Chess Player";
            LookAtString = "The seagull stole\none of their chess pieces.";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Rage");
        }

        /// <summary>
        /// He can also speak while the player is in the room to the left, so his shouting is heard
        /// from next door.
        /// </summary>
        public override bool CanSpeak()
        {
            return base.CanSpeak() || AdventureGameState.Instance.CurrentRoom == Room.GetRoomToLeft();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // Once he is cheering, all shouting and collision checks stop, which also keeps the
            // piece handling from running twice.
            if (Animation.CurrentSequence.Name == "Cheer")
            {
                return;
            }

            // The player comments only once, on the first frame in which this room is current.
            if(playerCommented == false && Room == AdventureGameState.Instance.CurrentRoom)
            {
                AdventureGameState.Instance.Player.SayText("Looks like the seagull\ntook one of their pieces...");
                playerCommented = true;
            }
            // speakSeconds starts at zero, so the first shout comes on the first frame; later
            // shouts follow after 2 seconds plus four times Next().
            speakSeconds -= secondsElapsed;
            if (speakSeconds < 0)
            {
                SayText(speechBucket.Choose(), 2);
                speakSeconds = 2 + PixGame.Random.Next() * 4;
            }

            if (PixelCollision.CheckCollision(this, ChessPiece.Instance))
            {
                // Collision is turned off before the piece is removed. The callback passed to
                // SayText removes this player and resumes the game after the three-second line.
                ChessPiece.Instance.CollisionEnabled = false;
                Room.RemoveObject(ChessPiece.Instance);
                Animation.PlaySequence("Cheer");
                SayText("Yes!\nNow we can play!", 3, () =>
                {
                    Room.RemoveObject(this);
                    ChessGame.Instance.ResumeGame();
                });
            }
        }
    }
}
