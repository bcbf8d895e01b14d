/*
 * Base class for throwable sauce packets that burst on impact. Bouncing, or touching any speaking
 * character other than the player, plays a splat sound, takes the packet out of its room and
 * sprays particles tinted with SplatColor, which subclasses set.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class CondimentPacket : InventoryItem
    {
        PixColor splatColor;
        public PixColor SplatColor
        {
            get { return splatColor; }
            protected set { splatColor = value; }
        }

        public CondimentPacket(string imageName)
            : base(imageName)
        {
        }

        public override void Bounce()
        {
            Splat();
        }

        void Splat()
        {
            PixGame.Instance.PlaySound("Splat");
            this.Room.RemoveObject(this);
            // Emits one splash particle for each scaled pixel of width, spread along the bottom
            // edge and drifting at a quarter of the packet's horizontal speed.
            for (int i = 0; i < Width / PixGame.PixelScale; i++)
                InGame.Instance.PixelParticleSystem.Emit("WaterSplash", X + i * PixGame.PixelScale, BoundingBox.Bottom - PixGame.PixelScale, DX * 0.25f, 0, 0.2f, SplatColor);
        }

        public override void Update(float secondsElapsed)
        {
 	        base.Update(secondsElapsed);
            Speaker collidingSpeaker = Scene.CheckCollision(this, "Interactable") as Speaker;
            if (collidingSpeaker != null && collidingSpeaker != AdventureGameState.Instance.Player)
            {
                collidingSpeaker.SayText("Hey!");
                Splat();
            }
        }
    }
}
