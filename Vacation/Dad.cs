/*
 * Controls Dad, who fishes and then fights a catch, shouting random lines every few seconds. He
 * also serves as a fishing-line endpoint whose attachment point follows his animation frame.
 * Catching is turned on either by StartCatch or on load when the TiedBobber save key exists, and
 * it also switches his look-at text.
 */
using System;
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class Dad : MovingActor, IFishingLineEndpoint
    {
        private float talkSeconds = 0f;

        public static Dad Instance { get; private set; }

        public bool Catching { get; private set; }

        public Vector2 Offset
        {
            get
            {
                // On frame 0 the line attaches one pixel-scale in from the left; on other frames
                // it is two pixel-scales in from the right. Either way it is two pixel-scales
                // down.
                return new Vector2(Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 0 ? PixGame.PixelScale : Width - PixGame.PixelScale * 2, PixGame.PixelScale * 2);
            }
        }

        public override string LookAtString
        {
            get
            {
                return Catching ? "He's really\nworking hard!" : "Dad loves fishing,\nbut he's not very good.";
            }
        }

        /// <summary>
        /// Three lines with equal weight of 1, so each is equally likely.
        /// </summary>
        RandomBucket<string> catchStrings = new RandomBucket<string>()
            .Add("It's a big one!", 1)
            .Add("What a fighter!", 1)
            .Add("Phew!", 1);

        public Dad()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Dad"), 9 * PixGame.PixelScale, 19 * PixGame.PixelScale);
            Animation.AddSequence("Fish", new int[] { 0, 1, 1, 1, 0, 0, 1, 0 }, 0.5f, true);
            // Same frames as Fish, but created with 5f instead of 0.5f as the third argument.
            Animation.AddSequence("Catch", new int[] { 0, 1, 1, 1, 0, 0, 1, 0 }, 5f, true);
            Depth = 0.35f;
            Name = "Dad";
            Instance = this;
        }

        public void StartCatch()
        {
            Animation.PlaySequence("Catch");
            SayText("I've got a bite!");
            talkSeconds = 5f;
            Catching = true;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            if (PixSaveState.HasKey("TiedBobber"))
            {
                // Restoring from a save leaves talkSeconds at zero, so he shouts on the first
                // Update.
                Animation.PlaySequence("Catch");
                Catching = true;
            }
            else
            {
                Animation.PlaySequence("Fish");
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (Catching)
            {
                talkSeconds -= secondsElapsed;
                if (talkSeconds < 0f)
                {
                    SayText(catchStrings.Choose());
                    // The next shout waits 5 seconds plus ten times the value from Random.Next.
                    talkSeconds = 5f + PixGameBase.Random.Next() * 10f;
                }
            }
        }
    }
}
