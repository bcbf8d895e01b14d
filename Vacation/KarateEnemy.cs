/*
 * Defines the base enemy, which stands on the floor, wakes when the player comes within
 * activateDistance, and pays a one-time jump bonus when the player passes it. Initialize resets
 * the per-instance flags so pooled instances restart cleanly. Subclasses replace the distance
 * afterwards and react to waking in Activate.
 */
namespace Vacation
{
	public class KarateEnemy : PixelEngine.PixEntity, IRoomObject
	{
		private IRoomObject previousObject;
		private IRoomObject nextObject;
		protected float activateDistance;
		protected bool active;

		public IRoomObject PreviousObject { get => previousObject; set => previousObject = value; }

		public IRoomObject NextObject { get => nextObject; set => nextObject = value; }

		public virtual bool BlocksHigh
		{
			get { return true; }
		}

		public virtual bool BlocksLow
		{
			get { return false; }
		}

		public virtual void SetRoom(KarateRoom room)
		{
		}

		public virtual void Die()
		{
			CollisionEnabled = false;
			PixelEngine.PixGame.Instance.RemoveObject(this);
			PixelEngine.PixGame.Instance.PlaySound("KarateEnemyDie");

			// splat
			KarateGame.Instance.KarateParticleSystem.EmitFromMask("Pixel", X, Y,
				Depth, mask, KarateGame.PixelScale, (int)width, (int)height);
		}

		public override void Initialize()
		{
			base.Initialize();

			CollisionEnabled = true;

			// Sets the default wake range. A subclass Initialize runs after this and may replace
			// it, as the gray enemy does with 75 × PixelScale.
			activateDistance = 200 * KarateGame.PixelScale;
			active = false;
			wasJumped = false;

			Y = KarateGame.Instance.FloorOffset - Animation.SpriteHeight;
			Gravity = 0;
			DX = 0;
		}

		protected virtual void Activate()
		{
		}

		public virtual void KilledPlayer()
		{

		}

		public virtual bool CheckWeaponCollision(PixelEngine.PixEntity entity)
		{
			return false;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (!active)
			{
				float dist = X - KarateGame.Instance.Player.X;
				if (dist < activateDistance)
				{
					active = true;
					Activate();
				}
			}

			if (X < PixelEngine.PixGame.Instance.CameraX - Animation.SpriteWidth)
			{
				PixelEngine.PixGame.Instance.RemoveObject(this);
			}

			else if (!wasJumped
				&& CollisionEnabled
				&& KarateGame.Instance.Player.X > X + Width)
			{
				wasJumped = true;
				KarateGame.Instance.Score += 75;
			}
		}

		bool wasJumped = false;
	}
}
