/*
 * Defines a crate obstacle that cannot be broken and blocks low. It rests on the floor with
 * gravity off, removes itself once fully past the camera's left edge, and goes back to its pool
 * when removed.
 */
using PixelEngine;
using System;

namespace Vacation
{
	public class UnbreakableCrate : KarateObstacle
	{
		/// <summary>
		/// This bucket yields true or false with equal weight, drawing from the shared
		/// PixGameBase.Random.
		/// </summary>
		public static RandomBucket<bool> AltBucket = new RandomBucket<bool>(PixGameBase.Random)
			.Add(false, 1).Add(true, 1);

		public static PixelEngine.PixObjectPool<UnbreakableCrate> Pool = new PixelEngine.PixObjectPool<UnbreakableCrate>(20);

		public override bool BlocksLow
		{
			get { return true; }
		}

		public UnbreakableCrate()
		{
			Image = PixGame.Instance.GetImage("UnbreakableCrate");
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

			if (X < PixGame.Instance.CameraX - Image.Width)
			{
				PixGame.Instance.RemoveObject(this);
			}
		}
	}
}
