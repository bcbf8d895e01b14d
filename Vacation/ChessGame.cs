using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The chess board on the BeachFront table. While the game is on, the two players take turns
    /// making a move; it stops while player one is away after the stolen piece.
    /// </summary>
    public class ChessGame : RoomObject
    {
        public static ChessGame Instance { get; private set; }

        public ChessPlayer Player1 { get; set; }
        public ChessPlayer Player2 { get; set; }

        private float moveSeconds = 3f;
        private bool playerOneToMove = true;

        public ChessGame()
        {
            Image = PixGame.Instance.GetImage("ChessGame");
            Instance = this;
        }

        /// <summary>
        /// Player one sits back down and the game goes on from his move.
        /// </summary>
        public void ResumeGame()
        {
            Player1.Visible = true;
            playerOneToMove = true;
            moveSeconds = 3f;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (Player1 == null || Player2 == null || !Player1.Visible)
            {
                return;
            }

            moveSeconds -= secondsElapsed;
            if (moveSeconds < 0)
            {
                // "Move" plays once and falls back to "Sit".
                ChessPlayer mover = playerOneToMove ? Player1 : Player2;
                mover.Animation.PlaySequence("Move", 0, true);
                playerOneToMove = !playerOneToMove;
                // A move every 3 to 6 seconds.
                moveSeconds = 3 + PixGame.Random.Next() * 3;
            }
        }
    }
}
