/*
 * Defines the lane spawner, the player and the cars of the badger game. Each Lane, updated by
 * BadgerGame, cycles through its LaneSpawn list, creating objects by type just off the screen edge
 * they enter from and giving them its speed. Cars re-read that speed every frame, test pixel
 * collision with the player, and remove themselves once past the far edge. BadgerPlayer hops one
 * LaneSize at a time with an eased tween and tracks how many rows it has climbed. Between hops it
 * checks the screen edges, the river and the den row, and reports deaths and goals to
 * BadgerGame.Instance.
 */
using PixelEngine;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Vacation
{
    /// <summary>
    /// SpawnType must derive from LaneObject and have a parameterless constructor, because Lane
    /// creates it with Activator.CreateInstance. DelaySeconds is the wait after that object appears
    /// before the next one spawns.
    /// </summary>
    public class LaneSpawn
    {
        public Type SpawnType;
        public float DelaySeconds;
    }

    public class Lane
    {
        public List<LaneSpawn> Spawns { get; set; }
        /// <summary>
        /// Top edge of the lane's row; spawned objects are centred vertically within LaneSize below
        /// it.
        /// </summary>
        public int SpawnY { get; set; }

        /// <summary>
        /// Signed speed in arcade pixels per second, where positive moves right. Spawned objects
        /// get DX = MovementSpeed * ArcadePixelScale.
        /// </summary>
        public float MovementSpeed { get; set; }

        /// <summary>
        /// Index of the next entry in Spawns to create; it wraps back to 0 after the last one.
        /// </summary>
        int spawnPosition = 0;
        float delaySeconds = 0;

        public void SetInitialDelay( float seconds )
        {
            delaySeconds = seconds;
        }

        /// <summary>
        /// Scaling speed up and delays down by the same factor keeps the distance between objects
        /// unchanged. For example, speed 20 with a 2.5 s delay covers 50; after the call, 26 *
        /// 1.923 is still about 50.
        /// </summary>
        public void SpeedUp()
        {
            MovementSpeed *= 1.3f;

            foreach ( var spawn in Spawns )
            {
                spawn.DelaySeconds /= 1.3f;
            }
        }

        /// <summary>
        /// Creates at most one object per call. When the countdown goes below zero, it is reset to
        /// the spawn's delay, and the overshoot is not carried over.
        /// </summary>
        public void Update( float secondsElapsed )
        {
            delaySeconds -= secondsElapsed;

            if ( delaySeconds < 0 )
            {
                // Spawns must hold at least one entry, or this index fails.
                var spawn = Spawns[spawnPosition];

                // The object is placed fully outside the screen on the side it enters from: its
                // right edge touches the left screen edge when moving right, or its X equals the
                // right screen edge when moving left.
                LaneObject obj = Activator.CreateInstance( spawn.SpawnType ) as LaneObject;
                obj.Lane = this;

                if ( MovementSpeed > 0 )
                {
                    obj.X = BadgerGame.Instance.ArcadeScreenRectangle.X - obj.Width;
                }
                else
                {
                    obj.X = BadgerGame.Instance.ArcadeScreenRectangle.Right;
                }

                // Centres the object vertically in the lane. For example, LaneSize 56 and height
                // 40 give an offset of 8.
                obj.Y = SpawnY + ( BadgerGame.LaneSize - obj.Height ) / 2;
                obj.DX = MovementSpeed * ArcadeGameState.ArcadePixelScale;

                PixGame.Instance.AddObject( obj );

                delaySeconds = spawn.DelaySeconds;

                spawnPosition++;

                // Wraps to the first spawn, so the lane repeats its pattern forever.
                if ( spawnPosition > Spawns.Count - 1 )
                {
                    spawnPosition = 0;
                }
            }
        }
    }

    public class BadgerPlayer : PixEntity
    {
        /// <summary>
        /// True from AddedToGame until Die or RemovedFromGame. Cars and BadgerGame use it to tell
        /// whether the player is on the board.
        /// </summary>
        public bool Active { get; private set; }

        /// <summary>
        /// Set from outside this class and cleared on every AddedToGame. Between hops above the
        /// safe strip, a null Grabber means the player drowns.
        /// </summary>
        public PixEntity Grabber { get; set; }

        bool moving = false;
        /// <summary>
        /// Each hop lasts 0.2 s; moveSeconds measures the current hop's progress.
        /// </summary>
        float moveDuration = 0.2f;
        float moveSeconds;

        /// <summary>
        /// Start and end points of the current hop, interpolated by Update.
        /// </summary>
        private Vector2 lastPosition;
        private Vector2 nextPosition;

        /// <summary>
        /// currentLane counts rows above the start row; maxLane is the highest row reached on this
        /// trip, and each new highest row is worth 10 points.
        /// </summary>
        int maxLane = 0;
        int currentLane = 0;

        public BadgerPlayer() : base()
        {
            Animation = new PixAnimation( PixGame.Instance.GetImage( "BadgerPlayer" ),
                ArcadeGameState.ArcadePixelScale * 10, ArcadeGameState.ArcadePixelScale * 10 );
            Animation.AddSequence( "MoveUp", new int[2] { 0, 1 }, 0.0f, false );
            Animation.AddSequence( "MoveDown", new int[2] { 2, 3 }, 0.0f, false );
            Animation.AddSequence( "MoveRight", new int[2] { 4, 5 }, 0.0f, false );
            Animation.AddSequence( "MoveLeft", new int[2] { 6, 7 }, 0.0f, false );
            Depth = 0.4f;
            // The collision mask is built from the animation, so it must come after the animation
            // is set up.
            GenerateCollisionMaskFromAnimation();

            CollisionEnabled = true;
        }

        /// <summary>
        /// Runs on every add (start, respawn and after reaching a den), so row counting and the
        /// 10-point climb bonus restart on each trip.
        /// </summary>
        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence( "MoveUp" );
            Grabber = null;
            moving = false;
            Active = true;
            maxLane = 0;
            currentLane = 0;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Active = false;
        }

        /// <summary>
        /// Clears Active directly, so checks later in the same frame, such as a car's hit test,
        /// already see the player as gone.
        /// </summary>
        public void Die()
        {
            Active = false;
            PixGame.Instance.RemoveObject( this );
        }

        /// <summary>
        /// Shifts both hop endpoints as well as X. Update overwrites X from the tween on every
        /// frame, so without this a sideways drag during a hop would be lost.
        /// </summary>
        public void DoDeltaX( float dx )
        {
            X += dx;

            if ( moving )
            {
                lastPosition.X += dx;
                nextPosition.X += dx;
            }
        }

        public override void Update( float secondsElapsed )
        {
            base.Update( secondsElapsed );

            if ( moving )
            {
                moveSeconds += secondsElapsed;

                Vector2 newPos;
                // A finished hop snaps exactly to nextPosition, so rounding in the tween cannot
                // drift the player off the row grid.
                if ( moveSeconds >= moveDuration )
                {
                    newPos = nextPosition;
                    moving = false;

                    // A smaller Y means the hop went up one row; a sideways hop leaves the
                    // counters unchanged.
                    if ( nextPosition.Y < lastPosition.Y )
                    {
                        currentLane++;

                        if ( currentLane > maxLane )
                        {
                            maxLane = currentLane;
                            BadgerGame.Instance.Score += 10;
                        }
                    }
                    else if ( nextPosition.Y > lastPosition.Y )
                    {
                        currentLane--;
                    }
                }
                else
                {
                    // Example: 0.1 s into a 0.2 s hop gives t = 0.5 before easing; the quadratic
                    // ease-in-out makes the player start and end each hop slowly.
                    float t = moveSeconds / moveDuration;
                    t = Easing.EaseInOut( t, EasingFunction.Quadratic );

                    newPos = Vector2.Lerp( lastPosition, nextPosition, t );                    
                }

                X = newPos.X;
                Y = newPos.Y;
            }
            else
            {
                // Out of bounds?
                if ( X < BadgerGame.Instance.ArcadeScreenRectangle.X || BoundingBox.Right > BadgerGame.Instance.ArcadeScreenRectangle.Right )
                {
                    BadgerGame.Instance.PlayerDie();
                    PixGame.Instance.PlaySound( "BadgerPlayerSplash" );
                    ArcadeGameState.ArcadeParticleSystem.EmitFromMask(
                        "BadgerSplat",
                        X, Y,
                        0.4f,
                        Mask,
                        ArcadeGameState.ArcadePixelScale,
                        (int)Width, (int)Height );
                }
                else
                {
                    // In the end zone?
                    if ( Y < BadgerGame.BottomOffset - BadgerGame.LaneSize * ( BadgerGame.EndLane - 1 ) )
                    {
                        BadgerDen den = PixGame.Instance.FindClosest( this, "BadgerDen", BadgerGame.LaneSize ) as BadgerDen;
                        // The landing fails if no den is within one LaneSize, if the den is taken,
                        // or if the centres differ by more than 6 arcade pixels.
                        if ( den == null || den.Occupied || Math.Abs( den.MidX - MidX ) > ArcadeGameState.ArcadePixelScale * 6 )
                        {
                            BadgerGame.Instance.PlayerDie();
                            PixGame.Instance.PlaySound( "BadgerPlayerSplat" );

                            ArcadeGameState.ArcadeParticleSystem.EmitFromMask(
                                "BadgerSplat",
                                X, Y,
                                0.6f,
                                Mask,
                                ArcadeGameState.ArcadePixelScale,
                                (int)Width, (int)Height
                            );
                        }
                        else
                        {
                            den.Occupied = true;
                            BadgerGame.Instance.PlayerReachedGoal();
                        }
                    }
                    else if ( Grabber == null && Y < BadgerGame.BottomOffset - BadgerGame.LaneSize * BadgerGame.BetweenLane )
                    {
                        // Player died
                        BadgerGame.Instance.PlayerDie();
                        PixGame.Instance.PlaySound( "BadgerPlayerSplash" );

                        ArcadeGameState.ArcadeParticleSystem.EmitFromMask(
                            "BadgerSplat",
                            X, Y,
                            0.6f,
                            Mask,
                            ArcadeGameState.ArcadePixelScale,
                            (int)Width, (int)Height
                        );
                        return;
                    }

                    bool animate = false;

                    // Up is always allowed. Down is allowed only above the start row, because
                    // currentLane 0 is the start row.
                    if ( PixGame.InputManager.GetAxis( "MoveUpDown" ) > 0 )
                    {
                        nextPosition = new Vector2( X, Y - BadgerGame.LaneSize );

                        if ( Animation.CurrentSequence.Name != "MoveUp" )
                        {
                            Animation.PlaySequence( "MoveUp" );
                        }
                        animate = true;
                    }
                    else if ( PixGame.InputManager.GetAxis( "MoveUpDown" ) < 0 )
                    {
                        if ( currentLane > 0 )
                        {
                            nextPosition = new Vector2( X, Y + BadgerGame.LaneSize );
                            
                            if ( Animation.CurrentSequence.Name != "MoveDown" )
                            {
                                Animation.PlaySequence( "MoveDown" );
                            }
                            animate = true;
                        }
                    }

                    // Horizontal input is read after vertical, so with both pressed it overwrites
                    // nextPosition and the hop goes sideways. The bounds keep a full LaneSize
                    // between the player and each screen edge.
                    if ( PixGame.InputManager.GetAxis( "MoveLeftRight" ) > 0 && BoundingBox.Right < BadgerGame.Instance.ArcadeScreenRectangle.Right - BadgerGame.LaneSize )
                    {
                        nextPosition = new Vector2( X + BadgerGame.LaneSize, Y );

                        if ( Animation.CurrentSequence.Name != "MoveRight" )
                        {
                            Animation.PlaySequence( "MoveRight" );
                        }
                        animate = true;
                    }
                    else if ( PixGame.InputManager.GetAxis( "MoveLeftRight" ) < 0 && X > BadgerGame.Instance.ArcadeScreenRectangle.X + BadgerGame.LaneSize )
                    {
                        nextPosition = new Vector2( X - BadgerGame.LaneSize, Y );

                        if ( Animation.CurrentSequence.Name != "MoveLeft" )
                        {
                            Animation.PlaySequence( "MoveLeft" );
                        }
                        animate = true;
                    }

                    if ( animate )
                    {
                        lastPosition = new Vector2( X, Y );
                        // Flips the frame index between 0 and 1, so each hop alternates the two
                        // frames of the current sequence.
                        Animation.SetFrame( 1 - Animation.CurrentFrame );
                        PixGame.Instance.PlaySound( "BadgerPlayerMove" );
                        moving = true;
                        moveSeconds = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lane assigns Lane before adding the object to the game, so subclasses can read it in Update.
    /// </summary>
    public class LaneObject : PixEntity
    {
        public Lane Lane { get; set; }
    }

    public class BadgerCar : LaneObject
    {
        public BadgerCar( string imageName ) : base()
        {
            PixImage image = PixGame.Instance.GetImage( imageName );
            // The image holds two frames side by side, each half its width, which the looping
            // Drive sequence cycles through.
            Animation = new PixAnimation( image, image.Width / 2, image.Height );
            Animation.AddSequence( "Drive", new int[2] { 0, 1 }, 0.0f, true );
            SetCollisionGroup( "BadgerCar" );
            GenerateCollisionMaskFromAnimation();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence( "Drive" );
        }

        public override void Update( float secondsElapsed )
        {
            base.Update( secondsElapsed );

            // Reads the lane speed every frame, so a SpeedUp also affects cars already on screen.
            DX = Lane.MovementSpeed * ArcadeGameState.ArcadePixelScale;

            // Check player for hit
            if ( BadgerGame.Instance.Player.Active &&
                PixelCollision.CheckCollision( this, BadgerGame.Instance.Player ) )
            {
                BadgerGame.Instance.PlayerDie();
                PixGame.Instance.PlaySound( "BadgerPlayerSplat" );
                // Passes the car's DX scaled by 0.75 to the splat emitter along with the player's
                // mask and position.
                ArcadeGameState.ArcadeParticleSystem.EmitFromMask(
                    "BadgerSplat",
                    BadgerGame.Instance.Player.X, BadgerGame.Instance.Player.Y,
                    DX * 0.75f, 0,
                    0.6f,
                    BadgerGame.Instance.Player.Mask,
                    ArcadeGameState.ArcadePixelScale,
                    (int)BadgerGame.Instance.Player.Width,
                    (int)BadgerGame.Instance.Player.Height
                );
            }

            // Adjust animation speed based on the movement speed
            Animation.CurrentSequence.AnimationSpeed = Speed / ArcadeGameState.ArcadePixelScale * 0.5f;

            // These removal tests mirror the spawn positions in Lane.Update: a car is removed only
            // once it is fully past the edge it is driving toward.
            if ( DX > 0 )
            {
                if ( X > BadgerGame.Instance.ArcadeScreenRectangle.Right )
                {
                    PixGame.Instance.RemoveObject( this );
                }
            }
            else
            {
                if ( X < BadgerGame.Instance.ArcadeScreenRectangle.X - Width )
                {
                    PixGame.Instance.RemoveObject( this );
                }
            }
        }
    }

    /// <summary>
    /// These parameterless subclasses exist so Activator.CreateInstance can build a car from a
    /// Type; each one only selects its image.
    /// </summary>
    public class BadgerCarLeft : BadgerCar
    {
        public BadgerCarLeft() : base( "BadgerCarLeft" )
        {
        }
    }

    public class BadgerCarRight : BadgerCar
    {
        public BadgerCarRight() : base( "BadgerCarRight" )
        {
        }
    }
}
