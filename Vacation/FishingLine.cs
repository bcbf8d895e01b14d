/*
 * Ties two entities with a line. Both must implement IFishingLineEndpoint, because the as casts
 * are used without checks. Update pulls the controlled entity sideways toward the controlling
 * one's offset point, with a force that grows with the cube of the gap, and never lets the gap
 * pass MaxDist. Draw walks up from the lower endpoint one scaled pixel per row and shifts X in
 * ever sparser steps, so the line appears to sag.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;
using AdventureLib;

namespace Vacation
{
	public class FishingLine : RoomObject
	{
		PixEntity controllingObject;
		PixEntity controlledObject;
		PixImage image;
		Rectangle rect;
		int pixelScale;

		float maxDist;
		public float MaxDist
		{
			get => maxDist;
			set => maxDist = value;
		}

		float skipFactor;
		public float SkipFactor
		{
			get => skipFactor;
			set => skipFactor = value;
		}

		public FishingLine(PixEntity controllingObject,PixEntity controlledObject)
			: this(controllingObject,controlledObject,PixGame.PixelScale)
		{
			// Only this constructor sets a translucent white colour.
			Color = new PixColor(1f,1f,1f,0.4f);
		}

		public FishingLine(PixEntity controllingObject,PixEntity controlledObject,int pixelScale)
		{
			this.controllingObject = controllingObject;
			this.controlledObject = controlledObject;
			this.pixelScale = pixelScale;

			rect = new Rectangle(0,0,pixelScale,pixelScale);

			image = PixGame.Instance.SingleWhitePixelImage;

			MaxDist = pixelScale * 10;
			SkipFactor = .2f;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// Signed horizontal gap between the offset points: positive means the controlling end
			// is to the right. The force uses the gap in scaled pixels cubed. With pixelScale 4, a
			// gap of 20 gives 125 * dt * 0.3, about 0.6 per 1/60 s frame.
			float dist = controllingObject.X + (controllingObject as IFishingLineEndpoint).Offset.X - (controlledObject.X + (controlledObject as IFishingLineEndpoint).Offset.X);

			float force = (float)Math.Pow((Math.Abs(dist) / pixelScale),3) * secondsElapsed * 0.3f;

			if (dist>0)
			{
				controlledObject.DX += force;
			}
			else
			{
				controlledObject.DX -= force;
			}
			
			// Past MaxDist, the controlled entity is moved so the gap is exactly MaxDist, on the
			// side it was already on.
			if (dist>MaxDist)
			{
				controlledObject.X = controllingObject.X + (controllingObject as IFishingLineEndpoint).Offset.X - MaxDist - (controlledObject as IFishingLineEndpoint).Offset.X;
			}
			else if (dist < -MaxDist)
			{
				controlledObject.X = controllingObject.X + (controllingObject as IFishingLineEndpoint).Offset.X + MaxDist - (controlledObject as IFishingLineEndpoint).Offset.X;
			}
		}

		public override void Draw()
		{
			PixEntity upper = controllingObject;
			PixEntity lower = controlledObject;

			if (upper.Y>lower.Y)
			{
				upper = controlledObject;
				lower = controllingObject;
			}

			float upperY = upper.Y + (upper as IFishingLineEndpoint).Offset.Y;
			float currentY = lower.Y + (lower as IFishingLineEndpoint).Offset.Y;

			float currentX = lower.X + (lower as IFishingLineEndpoint).Offset.X;
			float upperX = upper.X + (upper as IFishingLineEndpoint).Offset.X;

			float dist = upperX - currentX;

			// The number of rows per X step grows by increment after each step. With a vertical
			// span of 40, a horizontal span of 20 and SkipFactor 0.2, increment is 0.4. X steps on
			// each of the first three rows, then every second row, and then less often toward the
			// top.
			float increment=Math.Abs(upperY-currentY) / Math.Abs(dist) * SkipFactor;

			float rowsPerStep = 0;
			float rowsSinceStep = 1;

			// Rows are drawn upward from the lower point's Y to the upper point's Y, one scaled
			// pixel per row. The X-walk begins at the lower endpoint's X.
			while(currentY>=upperY)
			{
				// Both coordinates snap to the scaled pixel grid.
				float x = (int)Math.Round(currentX / pixelScale) * pixelScale;
				float y = (int)Math.Round(currentY / pixelScale) * pixelScale;
				
				scene.DrawImage(image,x,y,0.2f,ref rect,Color);

				// Each time a threshold is crossed, the step gap grows by increment, so the line
				// bends like it sags. X stops moving once it passes upperX.
				if (rowsSinceStep >= rowsPerStep)
				{
					rowsSinceStep = 1;

					rowsPerStep = rowsPerStep + increment;

					if (dist > 0)
					{
						if (x < upperX)
						{
							currentX += pixelScale;
						}
					}
					else
					{
						if (x > upperX)
						{
							currentX -= pixelScale;
						}
					}
				}
				else
				{
					rowsSinceStep++;
				}

				currentY -= pixelScale;
			}
		}
	}
}
