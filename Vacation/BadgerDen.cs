/*
 * Sprites for the badger arcade game: a den whose image shows whether it is occupied, and a timer
 * bar whose width tracks the whole seconds left.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;
using AdventureLib;

namespace Vacation
{
    public class BadgerDen : PixEntity
    {
        bool occupied = false;
        public bool Occupied
        {
            get { return occupied; }
            // Setting the flag swaps between the occupied and empty den images.
            set 
            {
                occupied = value;

                if (occupied)
                    Image = PixGame.Instance.GetImage("BadgerDenOccupied");
                else
                    Image = PixGame.Instance.GetImage("BadgerDen");
            }
        }

        public BadgerDen()
        {
            SetCollisionGroup("BadgerDen");
        }

        public override void AddedToGame()
        {
            // Every den starts empty when added, which also assigns its first image.
            Occupied = false;

            base.AddedToGame();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
        }
    }

    public class BadgerTimeLeft : NinePatch
    {
        public BadgerTimeLeft() : base(PixGame.Instance.SingleWhitePixelImage)
        {
            Color = PixColor.Green;
            Height = ArcadeGameState.ArcadePixelScale * 5;
        }

        int currentTime = 0;
        public void SetTime(float time)
        {
            // Remaining time is rounded up, so 5.2 seconds shows as 6; an unchanged whole value
            // returns early and skips the relayout.
            int intTime = (int)System.Math.Ceiling(time);

            if (intTime == currentTime)
                return;

            currentTime = intTime;

            // Two arcade pixels of width per second, e.g. 6 seconds gives 12 arcade pixels.
            width = currentTime * ArcadeGameState.ArcadePixelScale * 2; 
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;

            // At 6 or fewer the bar turns red, and the warning sound plays on each whole-second
            // change.
            if (currentTime <= 6)
            {
                Color = PixColor.Red;
                PixGame.Instance.PlaySound("BadgerTimeWarning");
            }
            else
            {
                Color = PixColor.Green;
            }
        }
    }
}
