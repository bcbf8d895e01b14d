/*
 * A floating log in the badger game, drawn from three slices of one image, that carries the player
 * while they overlap and is removed once it leaves the arcade screen. Each Update moves the log
 * through the base class, counts down an optional submerge timer, then claims or releases the
 * player as Grabber and shifts the player by the log's movement since the previous frame. From
 * wave 1 on, some logs get a timer after which they fade out and vanish.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class BadgerLog : LaneObject
    {
        /// <summary>
        /// Source rectangles for the left cap, the repeated middle and the right cap, each a third
        /// of the image width.
        /// </summary>
        Rectangle startSegment;
        Rectangle midSegment;
        Rectangle endSegment;
        int numCenterSegments;
        int segmentWidth;
        bool grabbingPlayer = false;
        float lastX;
        float submergeSeconds = 0.0f;
        float alpha = 1;

        public BadgerLog(int numCenterSegments)
        {
            this.numCenterSegments = numCenterSegments;
            this.Image = PixGame.Instance.GetImage("BadgerLog");

            segmentWidth = this.Image.Width / 3;

            startSegment = new Rectangle(0, 0, segmentWidth, this.Image.Height);
            midSegment = new Rectangle(segmentWidth, 0, segmentWidth, this.Image.Height);
            endSegment = new Rectangle(segmentWidth * 2, 0, segmentWidth, this.Image.Height);

            // Caps plus middle pieces: a log with 2 center segments is 4 segment widths wide.
            width = segmentWidth * (numCenterSegments + 2);
            height = this.Image.Height;

            float percentSubmerging = 0;

            // Chance of submerging by wave: 0 for wave 0, 0.2 for waves 1 and 2, 0.4 for waves 3
            // and 4, and 0.6 beyond.
            if (BadgerGame.Instance.Wave > 0)
                percentSubmerging = 0.2f;

            if (BadgerGame.Instance.Wave > 2)
                percentSubmerging = 0.4f;

            if (BadgerGame.Instance.Wave > 4)
                percentSubmerging = 0.6f;

            if (PixGameBase.Random.Next() < percentSubmerging)
                submergeSeconds = 1 + PixGameBase.Random.Next(10);
        }

        public override void Draw()
        {
            // Alpha is applied through Color so the fade covers all slices.
            this.Color = new PixColor(1, 1, 1, alpha);

            scene.DrawImage(this.Image, this.X, this.Y, this.Depth, ref startSegment, this.Color, this.Scale);
            
            float drawX = this.X + segmentWidth;

            for (int i = 0; i < numCenterSegments; ++i)
            {
                scene.DrawImage(this.Image, drawX, this.Y, this.Depth, ref midSegment, this.Color, this.Scale);
                
                drawX += segmentWidth;
            }

            scene.DrawImage(this.Image, drawX, this.Y, this.Depth, ref endSegment, this.Color, this.Scale);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (submergeSeconds > 0)
            {
                submergeSeconds -= secondsElapsed;

                if (submergeSeconds <= 0)
                {
                    // The player is released before removal so it is not left attached to a log
                    // that is gone.
                    if (BadgerGame.Instance.Player.Grabber == this)
                        BadgerGame.Instance.Player.Grabber = null;

                    Scene.RemoveObject(this);
                    return;
                }
                else
                {
                    // The last quarter second fades linearly, e.g. 0.1 s left gives alpha 0.4;
                    // before that, the sprite switches to the submerging images below 2 s and
                    // again below 1 s.
                    if (submergeSeconds < 0.25f)
                    {
                        alpha = submergeSeconds * 4;
                    }
                    else if(submergeSeconds < 1)
                    {
                        Image = PixGame.Instance.GetImage("BadgerLogSubmerging2");
                    }
                    else if (submergeSeconds < 2)
                    {
                        Image = PixGame.Instance.GetImage("BadgerLogSubmerging");
                    }
                }
            }

            if (grabbingPlayer)
            {
                // Moves the player by how far the log travelled since the last frame, using lastX
                // saved by the previous Update.
                BadgerGame.Instance.Player.DoDeltaX(this.X - lastX);
            }

            // The catch area is inset five arcade pixels on each side, so touching only a log's
            // very end does not count.
            Rectangle bounds = new Rectangle((int)X + ArcadeGameState.ArcadePixelScale * 5, (int)Y, (int)this.Width - ArcadeGameState.ArcadePixelScale * 10, (int)this.Height);
            if (BadgerGame.Instance.Player.Active && bounds.Intersects(BadgerGame.Instance.Player.BoundingBox))
            {
                grabbingPlayer = true;
                BadgerGame.Instance.Player.Grabber = this;
            }
            else
            {
                if (BadgerGame.Instance.Player.Grabber == this)
                    BadgerGame.Instance.Player.Grabber = null;

                grabbingPlayer = false;
            }

            lastX = X;

            // Right-moving logs go once their left edge passes the screen's right edge;
            // left-moving ones go once their right edge is past the screen's left edge.
            if (DX > 0)
            {
                if (X > BadgerGame.Instance.ArcadeScreenRectangle.Right)
                    PixGame.Instance.RemoveObject(this);
            }
            else
            {
                if (X < BadgerGame.Instance.ArcadeScreenRectangle.X - Width)
                    PixGame.Instance.RemoveObject(this);
            }
        }
    }

    /// <summary>
    /// Three segments long: one middle piece between the caps.
    /// </summary>
    public class BadgerLog3 : BadgerLog
    {
        public BadgerLog3() : base(1){}
    }

    public class BadgerLog4 : BadgerLog
    {
        public BadgerLog4() : base(2){}
    }
}
