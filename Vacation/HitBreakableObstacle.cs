/*
 * Defines an obstacle the player breaks with an attack. Breaking scatters particles from its
 * collision mask, plays a smash sound and removes the obstacle.
 */
namespace Vacation
{
	public class HitBreakableObstacle : KarateObstacle
	{
		public void Break()
		{
			KarateGame.Instance.KarateParticleSystem.EmitFromMask("Pixel", X, Y,
				Depth, mask, KarateGame.PixelScale, (int)width, (int)height);
			PixelEngine.PixGame.Instance.PlaySound("KarateSmash");
			PixelEngine.PixGame.Instance.RemoveObject(this);
		}
	}
}
