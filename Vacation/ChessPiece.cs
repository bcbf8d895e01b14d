/*
 * A single chess piece that hangs in place with no gravity until Fall gives it gravity and a floor
 * level of zero. Instance refers to the last one constructed.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
	public class ChessPiece : MovingRoomObject
	{
		public static ChessPiece Instance { get; private set; }
		
		public ChessPiece() {
			Image = PixGame.Instance.GetImage( "ChessPiece" );
			Gravity = 0;
			Instance = this;
		}

		public void Fall() {
			FloorLevel = 0;
			// This equals 25 × PixelScale, the rate at which the base class pulls the piece down.
			Gravity = PixGame.PixelScale * 5 * 5;
		}

		public override void Update( float secondsElapsed ) {
			base.Update( secondsElapsed );
		}
	}
}
