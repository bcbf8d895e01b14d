/*
 * A drifting background cloud with one of two images chosen at random. It moves by DX each second
 * and wraps from past MaxX back to MinX.
 */
using PixelEngine;

namespace Vacation {
	public class Cloud : NinePatchDrawable {
		private static RandomBucket<string> cloudBucket = new RandomBucket<string>().Add( "Cloud1" ).Add( "Cloud2" );

		private float minX, maxX, speed;

		public float MinX { get => minX; set => minX = value; }
		public float MaxX { get => maxX; set => maxX = value; }
		public float DX { get => speed; set => speed = value; }

		public Cloud() : base( PixGame.Instance.GetImage( cloudBucket.Choose() ) ) {
		}

		public override void Update( float secondsElapsed ) {
			base.Update( secondsElapsed );
			X += DX*secondsElapsed;
			// The wrap only checks the right edge, so it applies to clouds moving in the positive
			// direction.
			if(X>MaxX) {
				X = MinX;
			}
		}

		public override void Draw() {
			// The cloud keeps moving in every room but is only drawn in the "MainStreet" zone.
			if(AdventureLib.AdventureGameState.Instance.CurrentRoom.Zone!="MainStreet") return;
			base.Draw();
		}

	}
}
