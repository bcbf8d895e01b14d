/*
 * A cloud image sized to fit a yellow text label, shown only in the "MainStreet" zone and only
 * when it overlaps the camera. The text's size is added to the cloud's own width and height, and
 * the text is drawn inset by the corner size, just above the cloud in depth.
 */
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Vacation {
	public class TextCloud : NinePatchDrawable {
		private static RandomBucket<string> cloudBucket = new RandomBucket<string>().Add( "Cloud1" ).Add( "Cloud2" );

		private PixText textDrawable;

		public TextCloud( string text ) : base( PixGame.Instance.GetImage( cloudBucket.Choose() ) ) {
			textDrawable = new PixText( text );
			textDrawable.Color = PixColor.Yellow;
			// With bloom on, both colours are scaled down to 0.9.
			if( AdventureGame.Instance.BloomEnabled ) {
				textDrawable.Color *= 0.9f;
				Color *= 0.9f;
			}
			width += textDrawable.Width;
			height += textDrawable.Height;
		}

		public override void SetScene( PixScene scene ) {
			base.SetScene( scene );
			textDrawable.SetScene( scene );
			// The text depth is set after joining the scene and is 0.0005 less than the cloud's,
			// so it stays layered against the cloud.
			textDrawable.Depth = Depth-0.0005f;
		}
				
		public override void Draw() {
			if( AdventureGameState.Instance.CurrentRoom.Zone != "MainStreet" ) return;
			if (!this.BoundingBox.Intersects(Scene.CameraRectangle)) return;
			base.Draw();
			// The text is placed on each draw, so it follows the cloud wherever it moves.
			textDrawable.X = X + CornerTexelWidth;
			textDrawable.Y = Y + CornerTexelHeight;
			textDrawable.Draw();
		}
	}
}
