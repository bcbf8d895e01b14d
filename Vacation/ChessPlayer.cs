/*
 * Seated chess player whose look-at text follows the chess story: the stolen-piece line while
 * ChessGame's Player1 is hidden, then a calm or post-drama line depending on the FixedChess save
 * key.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class ChessPlayer : Speaker
    {
        public override string LookAtString
        {
            get
            {
                // A visible Player1 is taken to mean the game is under way.
                if (ChessGame.Instance.Player1.Visible)
                {
                    return PixSaveState.HasKey("FixedChess") ? "Seagull drama over.\nThey are back to their game." : "They are really\ninto the game.";
                }
                return "The seagull stole\none of their chess pieces.";
            }
        }

        public ChessPlayer(string imageName)
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage(imageName), 9 * PixGame.PixelScale, 15 * PixGame.PixelScale);
            Animation.AddSequence("Sit", new int[] { 0 }, 0f, false);
            Animation.AddSequence("Move", new int[] { 1 }, 1f, false);

            Depth = .65f;

            Name = "Chess Player";
        }
    }
}
