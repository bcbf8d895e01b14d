/*
 * Runs a Space Invaders style arcade game on top of the shared arcade hi-score state. InvaderGame
 * is a single static instance that builds the invader grid, bunkers and player, and every entity
 * reaches it through Instance to read bounds, report kills and trigger deaths. Each frame the
 * invaders' animation callbacks set Moved, and UpdateGame then plays the march sound, may drop a
 * bomb, reverses the formation at the edges and spawns UFOs. The player has one reusable
 * InvaderShot, tracked through its Active flag. Clearing the last invader sets ResetNextFrame, so
 * the next update rebuilds the board for a faster wave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;
using Microsoft.Xna.Framework;
using AdventureLib;
using Microsoft.Xna.Framework.Input.Touch;

namespace Vacation
{
    public class InvaderGame : HiScoreGameState
    {
        /// <summary>
        /// Created during type initialisation, so the constructor's sound, particle and button
        /// setup runs once, before any entity calls Instance.
        /// </summary>
        static InvaderGame instance = new InvaderGame();

        public static InvaderGame Instance { get { return instance; } }

        /// <summary>
        /// Indexed [column, row], with 11 columns and 5 rows. Row 0 is the top row. Entries are
        /// replaced on every Reset and are never set to null, so bomb selection can read any cell
        /// and check its Dead flag.
        /// </summary>
        Invader[,] allInvaders = new Invader[11, 5];

        /// <summary>
        /// Screen Y of the top invader row. The shot's upper limit and the UFO's height are also
        /// measured from this value.
        /// </summary>
        public int InvaderStartY;
        /// <summary>
        /// Set by any invader's Move callback and cleared by UpdateGame, so the march sound and
        /// bomb roll happen at most once per frame, however many invaders stepped.
        /// </summary>
        public bool Moved { get; set; }
        /// <summary>
        /// MinInvaderX and MaxInvaderX are the turn-around limits for an invader's MidX. BaseY is
        /// the ground line where bombs burst and the player stands.
        /// </summary>
        public int MinInvaderX, MaxInvaderX, BaseY;

        List<InvaderBunker> bunkers = new List<InvaderBunker>();
        public InvaderPlayer Player { get; private set; }
        bool moveSound;
        float playerRespawnSeconds, nextUFOseconds;
        int numLives;
        HorizontalStack lifeDisplay;

        public int NumInvaders { get; set; }
        public InvaderShot Shot = new InvaderShot();
        public int Wave { get; set; }
        /// <summary>
        /// Set by InvaderShot when the last invader dies. UpdateGame then rebuilds the board on the
        /// next update instead of during the collision pass.
        /// </summary>
        public bool ResetNextFrame { get; set; }

        public InvaderGame()
            : base("FaceInvaders", "Face Invaders", 224, 200, PixColor.Black, PixColor.Black)
        {
            PixGame.Instance.AddSound("InvaderMove1");
            PixGame.Instance.AddSound("InvaderMove2");
            PixGame.Instance.AddSound("InvaderShoot");
            PixGame.Instance.AddSound("InvaderExplode");
            PixGame.Instance.AddSound("InvaderUFO");

            lifeDisplay = new HorizontalStack();
            lifeDisplay.HorizontalAlignment = EHorizontalAlignment.Left;
            lifeDisplay.VerticalAlignment = EVerticalAlignment.Bottom;
            arcadeDock.Children.Add(lifeDisplay);

            ArcadeParticleSystem.AddParticleType("InvaderExplode", new SimplePhysicsParticle()
            {
                Frames = new int[] { 0 },
                Duration = 1,
                DurationRand = 0.5f,
                DX = 0,
                DY = -30 * ArcadePixelScale,
                VelocityRand = 15 * ArcadePixelScale,
                Gravity = 144 * ArcadePixelScale,
                Fade = true,
            });

            // Derived from the arcade screen rectangle: the formation starts 40 scaled pixels
            // below its top, may travel 85 scaled pixels either side of its centre, and the ground
            // sits 30 scaled pixels above its bottom.
            InvaderStartY = (ArcadeScreenRectangle.Top + ArcadePixelScale * 40);
            MinInvaderX = ArcadeScreenRectangle.Center.X - ArcadePixelScale * 85;
            MaxInvaderX = ArcadeScreenRectangle.Center.X + ArcadePixelScale * 85;
            BaseY = ArcadeScreenRectangle.Bottom - ArcadePixelScale * 30;

            (ArcadeParticleSystem.GetParticleType("InvaderExplode") as SimplePhysicsParticle).BaseY = BaseY;

            // Touch buttons named after the input actions: a left/right pair bottom-left and the
            // fire button bottom-right.
            HorizontalStack left_right = new HorizontalStack();
            left_right.HorizontalAlignment = EHorizontalAlignment.Left;
            left_right.VerticalAlignment = EVerticalAlignment.Bottom;
            arcadeButtonDock.Children.Add(left_right);
            left_right.Children.Add(new ScalableTouchButton("Left", "ArrowLeft"));
            left_right.Children.Add(new ScalableTouchButton("Right", "ArrowRight"));

            arcadeButtonDock.Children.Add(new ScalableTouchButton("ArcadeButton1", "FireButton")
            {
                HorizontalAlignment = EHorizontalAlignment.Right,
                VerticalAlignment = EVerticalAlignment.Bottom,
            });
        }

        /// <summary>
        /// Reset runs before the player is created, so the scene clear inside Reset cannot remove
        /// this player.
        /// </summary>
        public override void StartGame()
        {
            base.StartGame();

            Wave = 0;
            // Wave is zeroed before Reset. The first board is therefore built for wave 0, which
            // sets the base invader speed.
            Reset();

            numLives = 3;
            UpdateLifeDisplay();
            ResetUFO();

            Player = new InvaderPlayer();
            PixGame.Instance.AddObject(Player);
            // Centred horizontally, with its bottom edge resting on BaseY.
            Player.X = ArcadeScreenRectangle.Center.X - Player.Width / 2;
            Player.Y = BaseY - Player.Height;
        }

        public override void StopGame()
        {
            base.StopGame();
        }

        /// <summary>
        /// Rebuilds the board for a new wave. It empties the scene, restores the background,
        /// refills all 55 invader slots and adds four fresh, undamaged bunkers. NumInvaders is
        /// reset to the array size, 11 × 5 = 55.
        /// </summary>
        void Reset()
        {
            Scene.RemoveAllObjects();
            scene.AddObject(gameBackground);

            Moved = false;
            ResetNextFrame = false;
            NumInvaders = allInvaders.GetLength(0) * allInvaders.GetLength(1);
            // Row types control the score per kill, (4 - type) × 10: the top row is type 1 (30
            // points), rows 1–2 are type 2 (20) and rows 3–4 are type 3 (10).
            Fill(0, 1);
            Fill(1, 2);
            Fill(2, 2);
            Fill(3, 3);
            Fill(4, 3);
            bunkers.Clear();

            // Splits the invader travel range into four equal slots and centres one bunker in
            // each. With a 170-scaled-pixel range, the integer spacing is about 42 scaled pixels
            // per slot.
            int spacing = (MaxInvaderX - MinInvaderX) / 4;
            int xPos = MinInvaderX;

            for (int i = 0; i < 4; i++)
            {
                InvaderBunker bunker = new InvaderBunker();
                bunker.X = xPos + spacing / 2 - bunker.Width / 2;
                bunker.Y = BaseY - ArcadePixelScale * 30;

                bunkers.Add(bunker);

                xPos += spacing;

                PixGame.Instance.AddObject(bunker);
            }
        }

        /// <summary>
        /// Places 11 invaders 14 scaled pixels apart, centred on the screen. Column x = 0 is offset
        /// by (0 - 5.5) × 14 = -77 scaled pixels and column 10 by +63. Each row is 13 scaled pixels
        /// lower than the one above.
        /// </summary>
        void Fill(int row, int invaderType)
        {
            for (int x = 0; x < 11; x++)
            {
                Invader invader = new Invader(invaderType);
                invader.X = ArcadeScreenRectangle.Center.X + (int)((x - 5.5f) * ArcadePixelScale * 14);
                invader.Y = InvaderStartY + row * ArcadePixelScale * 13;
                scene.AddObject(invader);

                allInvaders[x, row] = invader;
            }
        }

        /// <summary>
        /// Shows only reserve lives, numLives - 1 icons. With 3 lives, two icons appear while one
        /// player is on screen.
        /// </summary>
        void UpdateLifeDisplay()
        {
            lifeDisplay.Children.Clear();

            for (int i = 0; i < numLives - 1; i++)
                lifeDisplay.Children.Add(new ImageElement("InvaderPlayer") { HorizontalPadding = ArcadePixelScale * 2 });

            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        public void ResetUFO()
        {
            // Schedules the next UFO at 20 seconds plus a random extra of up to Random.Next() ×
            // 20.
            nextUFOseconds = 20 + PixGame.Random.Next() * 20;
        }
        public void PlayerDie()
        {
            PlayerDie(false);
        }
        /// <summary>
        /// Removes the player and starts a 1.5 second respawn timer. A forced game over sets lives
        /// to zero, so when the timer expires UpdateGame ends the game instead of respawning.
        /// </summary>
        public void PlayerDie(bool forceGameOver)
        {
            Player.Die();
            playerRespawnSeconds = 1.5f;

            if (forceGameOver)
            {
                numLives = 0;
            }
            else
            {
                numLives--;
            }
        }

        /// <summary>
        /// Order per frame: pending wave reset, player respawn or game over, the march step with a
        /// possible bomb, the edge check, then the UFO timer. A wave reset replaces all the other
        /// work for that frame.
        /// </summary>
        public override void UpdateGame(float secondsElapsed)
        {
            base.UpdateGame(secondsElapsed);

            if (ResetNextFrame)
                Reset();
            else
            {
                if (!Player.Active)
                {
                    // The timer only counts down while the player is out of the game. It is
                    // checked against numLives only on expiry, so the explosion plays out before a
                    // game over.
                    playerRespawnSeconds -= secondsElapsed;

                    if (playerRespawnSeconds < 0)
                    {
                        if (numLives == 0)
                        {
                            GameOver();
                            return;
                        }
                        else
                        {
                            UpdateLifeDisplay();
                            // The same InvaderPlayer object is re-added rather than recreated. Its
                            // AddedToGame sets Active back to true.
                            PixGame.Instance.AddObject(Player);
                        }
                    }
                }
                

                if (Moved)
                {
                    if (moveSound)
                        PixGame.Instance.PlaySound("InvaderMove1");
                    else
                        PixGame.Instance.PlaySound("InvaderMove2");
                    // Alternates between the two march sounds on each formation step.
                    moveSound = !moveSound;
                    Moved = false;

                    // Only drop bombs while the player is alive.
                    if (Player.Active && PixGame.Random.Next() < .6f)
                    {
                        // The first array index is the column (0 to 10).
                        int column = PixGame.Random.Next(allInvaders.GetLength(0));
                        // Scans the chosen column from the bottom row (index 4) upward, so the
                        // bomb comes from the lowest live invader. If the whole column is dead, no
                        // bomb is dropped this step.
                        for (int i = allInvaders.GetLength(1) - 1; i >= 0; i--)
                        {
                            Invader invader = allInvaders[column, i];

                            if (!invader.Dead)
                            {
                                InvaderBomb bomb = new InvaderBomb();
                                // Centres the bomb horizontally under the invader and starts it at
                                // the invader's bottom edge.
                                bomb.X = invader.X + (invader.Width - bomb.Width) / 2;
                                bomb.Y = invader.BoundingBox.Bottom;
                                PixGame.Instance.AddObject(bomb);
                                break;
                            }
                        }
                    }
                }

                // One invader past the limit in its own travel direction is enough to turn the
                // whole formation. The loop breaks right after DropDown, so the formation drops
                // once per frame.
                foreach (Invader inv in PixGame.Instance.GetCollisionGroup("Invader"))
                {
                    if (inv.Direction > 0)
                    {
                        if (inv.MidX > MaxInvaderX)
                        {
                            DropDown();
                            break;
                        }
                    }
                    else
                    {
                        if (inv.MidX < MinInvaderX)
                        {
                            DropDown();
                            break;
                        }
                    }
                }

                nextUFOseconds -= secondsElapsed;
                if (nextUFOseconds < 0)
                {
                    InvaderUFO ufo = new InvaderUFO();
                    // UFOs fly 15 scaled pixels above the top invader row. This is the same height
                    // at which the player's shot expires.
                    ufo.Y = InvaderGame.Instance.InvaderStartY - ArcadePixelScale * 15;

                    if (PixGame.Random.Next() < .5f)
                    {
                        // Starts just off the left edge, with its right side on the screen's left
                        // boundary, so the off-screen removal test (Right < X) is not yet true.
                        // The right-side spawn at X = Right likewise fails X > Right on its first
                        // frame.
                        ufo.X = InvaderGame.Instance.ArcadeScreenRectangle.X - ufo.Width;
                        ufo.DX = ArcadePixelScale * 40;
                    }
                    else
                    {
                        ufo.X = InvaderGame.Instance.ArcadeScreenRectangle.Right;
                        ufo.DX = ArcadePixelScale * -40;
                    }

                    Scene.AddObject(ufo);

                    ResetUFO();
                }
            }
        }

        /// <summary>
        /// Reverses every live invader and moves it down 7 scaled pixels. Invaders already removed
        /// from the game are not in the collision group and are not touched.
        /// </summary>
        void DropDown()
        {
            foreach(Invader inv in PixGame.Instance.GetCollisionGroup("Invader"))
            {
                inv.Direction *= -1;
                inv.Y += ArcadePixelScale * 7;
            }
        }
    }

    public class Invader : PixEntity
    {
        /// <summary>
        /// +1 moves right and anything else moves left. AddedToGame sets it to 1, so every wave
        /// starts moving right.
        /// </summary>
        public int Direction { get; set; }
        /// <summary>
        /// Set by the shot on a kill. Bomb selection reads it, because killed invaders stay in
        /// allInvaders.
        /// </summary>
        public bool Dead { get; set; }
        public int Type { get; private set; }

        public Invader(int type)
        {
            Type = type;

            // Each invader frame is 10 × 8 scaled pixels cut from a shared sheet. Types 1 to 3 use
            // frame pairs 0–1, 2–3 and 4–5. Any other type value gets no sequence.
            Animation = new PixAnimation(PixGame.Instance.GetImage("Invaders"), ArcadeGameState.ArcadePixelScale * 10, ArcadeGameState.ArcadePixelScale * 8);

            switch (type)
            {
                case 1:
                    // Move is handed to the sequence as its callback, so the animation speed also
                    // sets how often the invader steps.
                    Animation.AddSequence("Invader", new int[] { 0, 1 }, 1.5f, true, Move);
                    break;
                case 2:
                    Animation.AddSequence("Invader", new int[] { 2, 3 }, 1.5f, true, Move);
                    break;
                case 3:
                    Animation.AddSequence("Invader", new int[] { 4, 5 }, 1.5f, true, Move);
                    break;
            }

            SetCollisionGroup("Invader");
            GenerateCollisionMaskFromAnimation();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Invader");
            Direction = 1;
            // Randomises the starting frame so the formation does not animate in lockstep.
            Animation.RandomizeFrameLocked();
            Dead = false;
        }

        /// <summary>
        /// Steps 4 scaled pixels in the current direction and raises the shared Moved flag for
        /// UpdateGame.
        /// </summary>
        void Move()
        {
            InvaderGame.Instance.Moved = true;

            if (Direction > 0)
                X += ArcadeGameState.ArcadePixelScale * 4;
            else
                X -= ArcadeGameState.ArcadePixelScale * 4;
        }

        public override void Update (float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Speed depends on how many invaders remain, less two per wave, with a floor of 1. For
            // example, 55 invaders on wave 0 give 15 / 55^0.7 ≈ 0.9. A lone invader, or 10 left on
            // wave 5, gives 15 / 1 = 15.
            int effectiveInvaders = Math.Max(InvaderGame.Instance.NumInvaders - InvaderGame.Instance.Wave * 2, 1);
            Animation.CurrentSequence.AnimationSpeed = 15 / (float)Math.Pow(effectiveInvaders, .7f);

            // Touching the player, or descending below the player's Y, ends the game at once
            // through a forced PlayerDie rather than costing a single life.
            if (InvaderGame.Instance.Player.Active)
            {
                if (PixelCollision.CheckCollision(this, InvaderGame.Instance.Player))
                    InvaderGame.Instance.PlayerDie(true);

                else if (Y > InvaderGame.Instance.Player.Y)
                    InvaderGame.Instance.PlayerDie(true);
            }
        }
    }

    /// <summary>
    /// Active mirrors whether the player is in the game. Invaders, bombs and UpdateGame read it to
    /// skip hits and respawn.
    /// </summary>
    public class InvaderPlayer : PixEntity
    {
        public bool Active { get; private set; }

        public InvaderPlayer()
        {
            Image = PixGame.Instance.GetImage("InvaderPlayer");
            SetCollisionGroup("InvaderPlayer");
            GenerateCollisionMaskFromImage();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Active = true;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Active = false;
        }

        public void Die()
        {
            // Bursts the sprite's mask into explosion particles before removing the player from
            // the game.
            ArcadeGameState.ArcadeParticleSystem.EmitFromMask("InvaderExplode", X, Y, Depth, Mask, ArcadeGameState.ArcadePixelScale, (int)Width, (int)Height);
            PixGame.Instance.RemoveObject(this);
            PixGame.Instance.PlaySound("InvaderExplode");
        }

        public override void Update (float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // Horizontal speed is 100 scaled pixels per second times the left/right axis value.
            DX = PixGame.InputManager.GetAxis("MoveLeftRight") * ArcadeGameState.ArcadePixelScale * 100;

            if (PixGame.InputManager.WasPressed("ArcadeButton1"))
            {
                // Only one shot exists. Fire is ignored while it is still in flight, which limits
                // the player to one shot on screen.
                InvaderShot shot = InvaderGame.Instance.Shot;

                if (!shot.Active)
                {
                    // Offset 6.5 scaled pixels from the player's left edge to launch from the
                    // cannon. The shot starts just above the player and travels up at 150 scaled
                    // pixels per second.
                    shot.X = X + ArcadeGameState.ArcadePixelScale * 6.5f;
                    shot.Y = Y - shot.Height;
                    shot.DY = ArcadeGameState.ArcadePixelScale * -150;

                    PixGame.Instance.AddObject(shot);
                    PixGame.Instance.PlaySound("InvaderShoot");
                }
            }

            // Clamps the player inside the arcade screen after moving, on whichever side was
            // crossed.
            if (X < InvaderGame.Instance.ArcadeScreenRectangle.X)
                X = InvaderGame.Instance.ArcadeScreenRectangle.X;
            else if (BoundingBox.Right > InvaderGame.Instance.ArcadeScreenRectangle.Right)
                X = InvaderGame.Instance.ArcadeScreenRectangle.Right - Width;
        }
    }

    /// <summary>
    /// The single reusable player projectile. Active is true between being added and being removed,
    /// and the player, bunkers and UFO all test it before checking hits.
    /// </summary>
    public class InvaderShot : PixEntity
    {
        public bool Active { get; private set; }

        public InvaderShot()
        {
            Image = PixGame.Instance.GetImage("InvaderShot");
            GenerateCollisionMaskFromImage();
            CollisionEnabled = true;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Active = true;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Active = false;
        }

        public void Die()
        {
            PixGame.Instance.RemoveObject(this);
            ArcadeGameState.ArcadeParticleSystem.EmitFromMask("InvaderExplode", X, Y, Depth, Mask, ArcadeGameState.ArcadePixelScale, (int)Width, (int)Height);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // An invader hit takes priority. Bomb interception and the top limit are checked only
            // when no invader was hit.
            Invader inv = Scene.CheckCollision(this, "Invader") as Invader;
            if (inv != null)
            {
                PixGame.Instance.PlaySound("InvaderExplode");

                ArcadeGameState.ArcadeParticleSystem.EmitFromMask("InvaderExplode", inv.X, inv.Y, inv.Depth, inv.Mask, ArcadeGameState.ArcadePixelScale, (int)inv.Width, (int)inv.Height);

                PixGame.Instance.RemoveObject(inv);
                Die();

                // Marks the invader dead, decrements the count that drives speed and wave
                // clearing, and awards (4 - Type) × 10 points.
                inv.Dead = true;
                InvaderGame.Instance.NumInvaders--;
                InvaderGame.Instance.Score += (4 - inv.Type) * 10;

                // Clearing the last invader advances the wave and defers the rebuild to the next
                // UpdateGame through ResetNextFrame.
                if (InvaderGame.Instance.NumInvaders == 0)
                {
                    InvaderGame.Instance.Wave++;
                    InvaderGame.Instance.ResetNextFrame = true;
                }
            }
            else
            {
                // A bomb within 4 scaled pixels of the shot counts as a hit, and both projectiles
                // explode.
                InvaderBomb bomb = PixGame.Instance.FindClosest(this, "InvaderBomb", ArcadeGameState.ArcadePixelScale * 4) as InvaderBomb;
                if (bomb != null)
                {
                    PixGame.Instance.PlaySound("InvaderExplode");

                    bomb.Die();
                    Die();
                }
                else if (Y < InvaderGame.Instance.InvaderStartY - ArcadeGameState.ArcadePixelScale * 15)
                {
                    Die();
                    PixGame.Instance.PlaySound("InvaderExplode");
                }
            }
        }
    }

    public class InvaderBomb : PixEntity
    {
        public InvaderBomb()
        {
            // Two 2 × 6 scaled-pixel frames looped at speed 10. Bombs fall at 50 scaled pixels per
            // second from the moment they are added.
            Animation = new PixAnimation(PixGame.Instance.GetImage("InvaderBomb"), ArcadeGameState.ArcadePixelScale * 2, ArcadeGameState.ArcadePixelScale * 6);
            Animation.AddSequence("Bomb", new int[] { 0, 1 }, 10, true);

            SetCollisionGroup("InvaderBomb");
            GenerateCollisionMaskFromAnimation();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Bomb");
            DY = ArcadeGameState.ArcadePixelScale * 50;
        }

        public void Die()
        {
            ArcadeGameState.ArcadeParticleSystem.EmitFromMask("InvaderExplode", X, Y, Depth,
                Mask, ArcadeGameState.ArcadePixelScale, (int)Width, (int)Height);
            PixGame.Instance.RemoveObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (InvaderGame.Instance.Player.Active &&
                PixelCollision.CheckCollision(this, InvaderGame.Instance.Player))
            {
                // The player's own explosion covers this hit, so the bomb is removed without
                // emitting particles. This path costs one life, not a forced game over.
                InvaderGame.Instance.PlayerDie();
                PixGame.Instance.RemoveObject(this);
            }
            else if (Y > InvaderGame.Instance.BaseY)
            {
                Die();
                PixGame.Instance.PlaySound("InvaderExplode");
            }
        }
    }

    /// <summary>
    /// A destructible shield split into a grid of chunks. A chunk that is hit is cleared and no
    /// longer drawn or collided.
    /// </summary>
    public class InvaderBunker : PixCollidableObject
    {
        PixImage image;
        bool[,] chunks;

        /// <summary>
        /// Chunks are 2 scaled pixels wide and 5 tall. The grid size uses integer division, so
        /// image edges smaller than a full chunk are left out of both drawing and collision.
        /// </summary>
        int chunkWidth = ArcadeGameState.ArcadePixelScale * 2, chunkHeight = ArcadeGameState.ArcadePixelScale * 5;

        public InvaderBunker()
        {
            image = PixGame.Instance.GetImage("InvaderBunker");
            mask = new PixMask(image);

            width = image.Width;
            height = image.Height;

            chunks = new bool[image.Width / chunkWidth, image.Height / chunkHeight];

            for (int y = 0; y < chunks.GetLength(1); y++)
                for (int x = 0; x < chunks.GetLength(0); x++)
                    chunks[x, y] = true;
        }

        public override void Draw()
        {
            Rectangle rect = new Rectangle(0, 0, chunkWidth, chunkHeight);

            for (int y = 0; y < chunks.GetLength(1); y++)
                for (int x = 0; x < chunks.GetLength(0); x++)
                {
                    if (chunks[x, y])
                    {
                        rect.X = x * chunkWidth;
                        rect.Y = y * chunkHeight;

                        // Draws only the chunk's sub-rectangle of the bunker image, so cleared
                        // chunks leave gaps.
                        scene.DrawImage(image, X + rect.X, Y + rect.Y, 0.5f, ref rect);
                    }
                }
        }

        public override void Update (float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The shot is stopped by the first intact chunk it touches and destroys that chunk.
            if (InvaderGame.Instance.Shot.Active && CheckCollision(InvaderGame.Instance.Shot))
                InvaderGame.Instance.Shot.Die();

            foreach (InvaderBomb bomb in PixGame.Instance.GetCollisionGroup("InvaderBomb"))
            {
                // Each bomb clears at most one chunk per frame, because CheckCollision returns
                // after the first overlapping chunk.
                if (CheckCollision(bomb))
                    bomb.Die();
            }

            foreach (Invader inv in PixGame.Instance.GetCollisionGroup("Invader"))
            {
                // Each call clears one overlapping chunk and returns true. Repeating until it
                // returns false removes every chunk an invader overlaps. The loop ends because
                // chunks are only ever cleared.
                while (CheckCollision(inv))
                {                    
                }
            }
        }

        /// <summary>
        /// A cheap bounding-box test comes first. After that, intact chunks are pixel-tested in row
        /// order by shifting the shared mask's offset to the chunk's position in the image. The
        /// first overlap clears that chunk and returns true.
        /// </summary>
        public bool CheckCollision(PixEntity entity)
        {
            if (BoundingBox.Intersects(entity.BoundingBox))
            {
                Rectangle rect = new Rectangle(0, 0, chunkWidth, chunkHeight);

                for (int dy = 0; dy < chunks.GetLength(1); dy++)
                    for(int dx = 0; dx < chunks.GetLength(0); dx++)
                    {
                        if (chunks[dx, dy])
                        {
                            rect.X = (int)X + dx * chunkWidth;
                            rect.Y = (int)Y + dy * chunkHeight;

                            mask.MaskOffsetX = image.XOffset + dx * chunkWidth;
                            mask.MaskOffsetY = image.YOffset + dy * chunkHeight;

                            if (PixelCollision.IntersectPixels(rect, mask, entity.BoundingBox, entity.Mask))
                            {
                                chunks[dx, dy] = false;
                                return true;
                            }
                        }
                    }
            }

            return false;
        }
    }

    public class InvaderUFO : PixEntity
    {
        public InvaderUFO()
        {
            // UFO frames are 18 × 7 scaled pixels, looped at speed 4. The loop callback replays
            // the UFO sound while it flies.
            Animation = new PixAnimation(PixGame.Instance.GetImage("InvaderUFO"), ArcadeGameState.ArcadePixelScale * 18, ArcadeGameState.ArcadePixelScale * 7);
            Animation.AddSequence("UFO", new int[] { 0, 1 }, 4, true, PlaySound);
            GenerateCollisionMaskFromAnimation();

            CollisionEnabled = true;
            Animation.PlaySequence("UFO");
        }

        void PlaySound()
        {
            PixGame.Instance.PlaySound("InvaderUFO");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // A hit destroys the shot and the UFO. Otherwise the UFO is removed once it has fully
            // left the opposite side of the arcade screen.
            if (InvaderGame.Instance.Shot.Active && PixelCollision.CheckCollision(this, InvaderGame.Instance.Shot))
            {
                InvaderGame.Instance.Shot.Die();
                Die();
            }
            else if (BoundingBox.Right < InvaderGame.Instance.ArcadeScreenRectangle.X || X > InvaderGame.Instance.ArcadeScreenRectangle.Right)
                Scene.RemoveObject(this);
        }

        void Die()
        {
            PixGame.Instance.PlaySound("InvaderExplode");

            ArcadeGameState.ArcadeParticleSystem.EmitFromMask("InvaderExplode", X, Y, Depth, Mask,
                ArcadeGameState.ArcadePixelScale, (int)Width, (int)Height);

            Scene.RemoveObject(this);
            // A UFO kill is worth a flat 200 points.
            InvaderGame.Instance.Score += 200;
        }
    }
}
