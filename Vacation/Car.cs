/*
 * Draws the family car for the intro and makes it bob, and draws a two-frame turning wheel. The
 * car alternately shifts itself and every drawable in Contents by the same amount, so the car and
 * its passengers move together.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class Car : PixEntity
    {
        public Car()
        {
            Image = PixGame.Instance.GetImage("CarLarge");
            Depth = 0.4f;
        }

        /// <summary>
        /// Anything in this list moves with the car's bounce; a drawable that is not added stays
        /// where it is while the car shifts.
        /// </summary>
        public List<PixDrawable> Contents = new List<PixDrawable>();
        bool bounce = false;
        float bounceSeconds = 0;

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Counts down to the next bounce; the timer is refilled each time a bounce fires.
            bounceSeconds -= secondsElapsed;
            if (bounceSeconds < 0)
            {
                const int Bounce = 2;
                // The first bounce moves by -2 and the next by +2, since the flag flips each time.
                // The offset sums to zero, so the car keeps returning to its starting Y.
                float delta = bounce ? Bounce : -Bounce;
                Y += delta;
                foreach (var content in Contents)
                    content.Y += delta;

                bounce = !bounce;
                bounceSeconds = 0.5f + PixGame.Random.Next();
            }
        }
    }

    public class CarWheel : PixEntity
    {
        public CarWheel()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("CarWheel"), PixGame.PixelScale * 14, PixGame.PixelScale * 13);
            Animation.AddSequence("Turn", new[] { 0, 1 }, 0, true);
            Animation.PlaySequence("Turn");
        }
    }
}
