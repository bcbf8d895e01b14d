/*
 * Defines a cracked jar obstacle that the player's attack can break. It sits on the floor with
 * gravity off, removes itself once its right edge scrolls left of the camera, and goes back to its
 * pool when removed.
 */
namespace Vacation
{
	public class LargeJarCracked : HitBreakableObstacle
	{
		public static PixelEngine.PixObjectPool<LargeJarCracked> Pool = new PixelEngine.PixObjectPool<LargeJarCracked>(3);

		public LargeJarCracked()
		{
			Image = PixelEngine.PixGame.Instance.GetImage("LargeJarCracked");
			GenerateCollisionMaskFromImage();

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

			if (X < PixelEngine.PixGame.Instance.CameraX - Image.Width)
			{
				PixelEngine.PixGame.Instance.RemoveObject(this);
			}
		}
	}
}
