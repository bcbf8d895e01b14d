/*
 * Defines a crate obstacle that the player's attack can break. It sits on the floor with gravity
 * off, removes itself once it has scrolled fully past the camera's left edge, and goes back to its
 * static pool when removed.
 */
namespace Vacation
{
	public class BreakableCrate : HitBreakableObstacle
	{
		public static PixelEngine.PixObjectPool<BreakableCrate> Pool = new PixelEngine.PixObjectPool<BreakableCrate>(5);

		public BreakableCrate()
		{
			Image = PixelEngine.PixGame.Instance.GetImage("BreakableCrate");
			GenerateCollisionMaskFromImage();

			// Subtracting the image height from the floor offset puts the crate's bottom edge on
			// the floor line.
			Y = KarateGame.Instance.FloorOffset - Image.Height;
			Gravity = 0;
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
						
			Pool.ReleaseObject(this);
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// Removal waits until the right edge is left of the camera. With CameraX 100 and width
			// 16, X must drop below 84.
			if (X < PixelEngine.PixGame.Instance.CameraX - Image.Width)
			{
				PixelEngine.PixGame.Instance.RemoveObject(this);
			}
		}
	}
}
