/*
 * Serves as the base for room obstacles. It joins the "Obstacle" collision group and carries
 * previous and next links to neighbouring room objects. By default it blocks neither high nor low,
 * and SetRoom does nothing.
 */
namespace Vacation
{
	public class KarateObstacle : PixelEngine.PixEntity, IRoomObject
	{
		private IRoomObject previousObject;
		private IRoomObject nextObject;

		public KarateObstacle()
		{
			SetCollisionGroup("Obstacle");
		}

		public IRoomObject PreviousObject { get => previousObject; set => previousObject = value; }

		public IRoomObject NextObject { get => nextObject; set => nextObject = value; }

		public virtual bool BlocksHigh
		{
			get { return false; }
		}

		public virtual bool BlocksLow
		{
			get { return false; }
		}

		public virtual void SetRoom(KarateRoom room)
		{
		}
	}
}
