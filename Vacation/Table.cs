/*
 * Defines a table obstacle drawn as a background layer plus a foreground, which can carry a
 * slide-breakable item on top. When added, it asks GetBreakable for an item, places it on the
 * tabletop and adds it to the game. When removed, it takes any unbroken item with it and then
 * calls ReleaseToPool, the hook subclasses use to go back to their pool.
 */
using PixelEngine;
using System;

namespace Vacation
{
	public class Table : KarateObstacle
	{
		private PixelEngine.PixDrawable background;
		private SlideBreakableObstacle breakable = null;

		public Table()
			: this(PixGame.Instance.GetImage("TableFG"), PixGame.Instance.GetImage("TableBG"))
		{
		}

		public Table(PixelEngine.PixImage fgImage, PixelEngine.PixImage bgImage)
		{
			Image = fgImage;
			background = new PixelEngine.PixDrawable { Image = bgImage };
			background.Depth = 0.65f;

			GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("TableMask"));

			Y = KarateGame.Instance.FloorOffset - Image.Height;
			Gravity = 0;
		}

		public override void Initialize()
		{
			base.Initialize();
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			background.SetScene(scene);

			breakable = GetBreakable();
			if (breakable != null)
			{
				// The item's bottom sits on the table top, sunk one scaled pixel, and the item is
				// drawn at a depth 0.01 above the table.
				breakable.Y = Y - breakable.Image.Height + KarateGame.PixelScale;
				breakable.Depth = Depth + 0.01f;
				breakable.X = X + PixGameBase.Random.Next() * (Width - breakable.Width);
				PixGame.Instance.AddObject(breakable);
			}
		}

		protected virtual SlideBreakableObstacle GetBreakable()
		{
			return null;
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			if (breakable != null
				&& !breakable.Broken)
			{
				PixGame.Instance.RemoveObject(breakable);
			}

			ReleaseToPool();
		}

		protected virtual void ReleaseToPool()
		{
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (X < PixGame.Instance.CameraX - Image.Width)
			{
				PixGame.Instance.RemoveObject(this);
			}
		}

		public override void Draw()
		{
			// The background follows the table's position every frame and is drawn before the
			// foreground.
			background.X = X;
			background.Y = Y;
			background.Draw();

			base.Draw();
		}
	}
}
