/*
 * Defines the little brother character. It builds a stand and walk animation from frames 0 to 3 of
 * the "Brother" image, fills its speech list and records itself in the static Instance. It starts
 * wandering when added to the game and again after each interaction, and it switches its collision
 * priority each frame depending on whether it holds an item.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	
	public class Brother : BehavingActor
	{
		private static Brother instance;
		public static Brother Instance 
		{
			get => instance;
			private set=>instance = value;
		}
		public Brother()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Brother"), 6 * PixGame.PixelScale, 9 * PixGame.PixelScale);
			Animation.AddSequence("Stand", new int[2] { 0, 1 }, 0, false);
			Animation.AddSequence("WalkLeft", new int[2] { 0, 1 }, 0, true, Step);
			Animation.AddSequence("WalkRight", new int[2] { 2, 3 }, 0, true, Step);
			Animation.CurrentSequence.AnimationSpeed = Math.Abs(DX) * 0.02f;
			Depth = 0.19f;
			RunSpeed = 600 * PixGame.PixelScale;
			ObeyObjectBounds = true;
			sayTextBucket.Add("I love the beach!");
			sayTextBucket.Add("I want some\nice cream!");
			sayTextBucket.Add("What are you doing?");
			sayTextBucket.Add("Let's play!");
			sayTextBucket.Add("Vacations are the best!");
			sayTextBucket.Add("I'm faster than you!");
			
			ActionString = "Tickle Little Brother";
			CollisionPriority = 0.3f;
			// Assigned last in construction, so Instance refers to the most recently constructed
			// Brother.
			Instance = this;
		}
		
        public override void AddedToGame()
        {
            base.AddedToGame();
            StartWander();
        }

        void Step()
        {
        }

        public override void Interact(RoomObject entity)
        {
            SayText("Hee hee!", 2f);
            StartWander();
        }
        public override void Update(float secondsElapsed)
        {
            // Checked before base.Update every frame: holding an item gives 0.6, otherwise it
            // falls back to the constructor's 0.3.
            if (Item != null)
            {
                CollisionPriority = 0.6f;
            }
            else
            {
                CollisionPriority = 0.3f;
            }
            base.Update(secondsElapsed);
        }
    }
}
