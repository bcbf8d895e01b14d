/*
 * Defines a solid ox-cart obstacle that cannot be broken and blocks high. It collides through a
 * separate mask image, stands on the floor, drops out once scrolled past the camera and goes back
 * to its pool.
 */
namespace Vacation
{
	public class OxCart : KarateObstacle
	{
		public OxCart()
		{
			Image = PixelEngine.PixGame.Instance.GetImage("OxCart");
			GenerateCollisionMaskFromImage(PixelEngine.PixGame.Instance.GetImage("OxCartMask"));

			// Adding PixelScale sinks the cart one scaled pixel into the floor.
			Y = KarateGame.Instance.FloorOffset - Image.Height + KarateGame.PixelScale;
			Gravity = 0;
		}

		public static PixelEngine.PixObjectPool<OxCart> Pool = new PixelEngine.PixObjectPool<OxCart>(5);

		public override bool BlocksHigh
		{
			get
			{
				return true;
			}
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
