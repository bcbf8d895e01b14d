/*
 * Defines an obstacle the player smashes by sliding into it; it takes an image name and uses its
 * own collision group. Broken is cleared on Initialize and set only on removal. As a result, Break
 * does nothing once the object has left the game, and Table can tell whether it still has to
 * remove the item.
 */
using PixelEngine;

namespace Vacation
{
	public class SlideBreakableObstacle : KarateObstacle
	{
		public bool Broken { get; private set; }

		public SlideBreakableObstacle(string imageName)
			: base()
		{
			Image = PixGame.Instance.GetImage(imageName);
			SetCollisionGroup("SlideBreakableObstacle");
			GenerateCollisionMaskFromImage();
		}

		public override void Initialize()
		{
			base.Initialize();

			Broken = false;
		}

		public void Break()
		{
			if (Broken)
				return;

			KarateGame.Instance.KarateParticleSystem.EmitFromMask("PixelBreak", X, Y,
				Depth, mask, KarateGame.PixelScale, (int)width, (int)height);
			PixGame.Instance.PlaySound("KarateSmash");
			PixGame.Instance.RemoveObject(this);
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
			Broken = true;
		}
	}
}
