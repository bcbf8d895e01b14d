/*
 * Runs a lane-crossing arcade game: the player hops up from a start row, across five road lanes of
 * cars, a safe strip and five river lanes, to fill five dens at the top. The constructor builds
 * everything that persists across games: the HUD, the touch buttons, the splat particle type, the
 * ten Lane definitions and the dens. StartGame resets lives, pre-runs the simulation so traffic is
 * already on screen, and only then adds the dens and the player. UpdateGame drives lane spawning,
 * the respawn countdown and the per-life timer, while BadgerPlayer and the cars call back into
 * PlayerDie and PlayerReachedGoal through the static Instance. Filling every den raises the wave
 * and speeds up one road lane and one river lane.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PixelEngine;
using System;
using System.Collections.Generic;

namespace Vacation
{
    public class BadgerGame : HiScoreGameState
    {
        /// <summary>
        /// Height of one row in screen pixels. Rows are numbered upward from BottomOffset, so row
        /// k's top edge is at BottomOffset - LaneSize * k, with Y growing downward.
        /// </summary>
        public static int LaneSize = ArcadePixelScale * 14;
        /// <summary>
        /// Set in the constructor to 20 arcade pixels above the bottom of the arcade screen; every
        /// row position here and in BadgerPlayer is measured up from it.
        /// </summary>
        public static int BottomOffset;

        /// <summary>
        /// Row indices used for layout: the player starts in row 2, road lanes take rows 3 to 7,
        /// row 8 is the safe strip, river lanes take rows 9 to 13 and the dens sit in row 14.
        /// </summary>
        public static int StartLane = 2;
        public static int BetweenLane = 8;
        public static int EndLane = 14;

        /// <summary>
        /// Counts down while the player is off the board; once it drops below zero the player is
        /// re-added or, with no lives left, the game stops.
        /// </summary>
        private float respawnSeconds;
        private BadgerTimeLeft timeLeftDisplay;

        /// <summary>
        /// Shows one icon per spare life; numLives counts the life in play as well.
        /// </summary>
        private HorizontalStack lifeDisplay;
        private int numLives;

        public int Wave { get; private set; }
        /// <summary>
        /// Road lanes are at indices 0 to 4 and river lanes at 5 to 9, in the order the constructor
        /// adds them; the buckets below rely on that order.
        /// </summary>
        List<Lane> Lanes = new List<Lane>();
        List<BadgerDen> Dens = new List<BadgerDen>();

        /// <summary>
        /// Pools of lane indices that IncrementWave draws from: carBucket holds 0 to 4 and
        /// logBucket holds 5 to 9.
        /// </summary>
        RandomBucket<int> carBucket;
        RandomBucket<int> logBucket;

        /// <summary>
        /// Static initializers run in textual order, so LaneSize and the row constants above are
        /// already set when this constructor runs. If this line moved above them, they would still
        /// be zero during construction.
        /// </summary>
        private static BadgerGame instance = new BadgerGame();
        public static BadgerGame Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Replaced with a new object on every StartGame; the car objects reach it through Instance
        /// to test for hits.
        /// </summary>
        public BadgerPlayer Player { get; private set; }
        public float TimeLeft { get; private set; }
        /// <summary>
        /// True only while StartGame pre-runs updates. The player has not been added yet then, so
        /// UpdateGame must skip its respawn logic.
        /// </summary>
        private bool inInitialSimulate = false;

        /// <summary>
        /// Sound names registered here are the ones played later by this class and by the player
        /// and car objects.
        /// </summary>
        public BadgerGame() : 
            base( "Badger", "Badger", 224, 240, PixColor.Black, PixColor.Black )
        {
            PixGame.Instance.AddSound( "BadgerPlayerMove" );
            PixGame.Instance.AddSound( "BadgerPlayerSplat" );
            PixGame.Instance.AddSound( "BadgerPlayerSplash" );
            PixGame.Instance.AddSound( "BadgerPlayerGoal" );
            PixGame.Instance.AddSound( "BadgerTimeWarning" );

            // The time bar and its label share one centred row in the top dock.
            var topStack = new HorizontalStack();
            topStack.HorizontalAlignment = EHorizontalAlignment.Center;
            topStack.VerticalAlignment = EVerticalAlignment.Center;

            timeLeftDisplay = new BadgerTimeLeft();
            timeLeftDisplay.HorizontalPadding = ArcadePixelScale * 2;
            timeLeftDisplay.VerticalAlignment = EVerticalAlignment.Bottom;
            
            topStack.Children.Add( timeLeftDisplay );

            topStack.Children.Add( new ArcadeTextBlock( "Time" ) );
            arcadeDock.Children.Add( topStack );

            // Left empty here; ResetPlayer refills it whenever lives change.
            lifeDisplay = new HorizontalStack();
            lifeDisplay.HorizontalAlignment = EHorizontalAlignment.Left;
            lifeDisplay.VerticalAlignment = EVerticalAlignment.Center;
            arcadeDock.Children.Add( lifeDisplay );

            // Add a stack for buttons
            var buttonStack = new HorizontalStack();
            buttonStack.HorizontalAlignment = EHorizontalAlignment.Left;
            buttonStack.VerticalAlignment = EVerticalAlignment.Center;
            arcadeButtonDock.Children.Add( buttonStack );
            
            buttonStack.Children.Add( new ScalableTouchButton( "Left", "ArrowLeft" ) );
            buttonStack.Children.Add( new ScalableTouchButton( "Right", "ArrowRight" ) );

            VerticalStack buttonStack2 = new VerticalStack();
            buttonStack2.HorizontalAlignment = EHorizontalAlignment.Center;
            buttonStack2.VerticalAlignment = EVerticalAlignment.Center;
            arcadeButtonDock.Children.Add( buttonStack2 );

            buttonStack2.Children.Add( new ScalableTouchButton( "Up", "ArrowUp" ) );
            buttonStack2.Children.Add( new ScalableTouchButton( "Down", "ArrowDown" ) );

            // Setup particle system
            ArcadeParticleSystem.AddParticleType( "BadgerSplat",
                new SimplePhysicsParticle()
                {
                    Frames = new int[] { 0 },
                    Duration = 0.5f,
                    DurationRand = 0.25f,
                    DX = 0,
                    DY = 0,
                    VelocityRand = ArcadePixelScale * 15,
                    Fade = true
                }
            );

            // Each lane takes the current row from position and post-increments it, so the five
            // road lanes land on rows 3 to 7.
            BottomOffset = ArcadeScreenRectangle.Bottom - ArcadePixelScale * 20;

            // Road lanes start one row above StartLane, leaving the start row free of traffic.
            int position = StartLane + 1;

            // Setup the Road!
            Lanes.Add( 
                new Lane() 
                { 
                    MovementSpeed = 20, 
                    SpawnY = BottomOffset - LaneSize * position++,
                    Spawns = new List<LaneSpawn>()
                    {
                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerCarRight ),
                            DelaySeconds = 1,
                        },

                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerCarRight ),
                            DelaySeconds = 2.5f,
                        }
                    }
                }
            );

            // A negative MovementSpeed moves objects left and makes Lane spawn them at the right
            // screen edge, which is why this lane uses BadgerCarLeft.
            Lanes.Add(
                new Lane()
                {
                    MovementSpeed = -35,
                    SpawnY = BottomOffset - LaneSize * position++,
                    Spawns = new List<LaneSpawn>()
                    {
                        new LaneSpawn()
                        {
                            // Each delay is the wait after that spawn, so this lane sends three
                            // cars 0.5 s apart, then leaves a 3 s gap before repeating.
                            SpawnType = typeof( BadgerCarLeft ),
                            DelaySeconds = 0.5f,
                        },

                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerCarLeft ),
                            DelaySeconds = 0.5f,
                        },

                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerCarLeft ),
                            DelaySeconds = 3f,
                        }
                    }
                }
            );

            Lanes.Add(
                new Lane()
                {
                    MovementSpeed = 30,
                    SpawnY = BottomOffset - LaneSize * position++,
                    Spawns = new List<LaneSpawn>()
                    {
                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerCarRight ),
                            DelaySeconds = 1,
                        },

                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerCarRight ),
                            DelaySeconds = 2.5f,
                        }
                    }
                }
            );

            Lanes.Add(
                new Lane()
                {
                    MovementSpeed = -40,
                    SpawnY = BottomOffset - LaneSize * position++,
                    Spawns = new List<LaneSpawn>()
                    {
                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerCarLeft ),
                            DelaySeconds = 0.5f,
                        },

                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerCarLeft ),
                            DelaySeconds = 3f,
                        }
                    }
                }
            );

            Lanes.Add(
                new Lane()
                {
                    MovementSpeed = 45,
                    SpawnY = BottomOffset - LaneSize * position++,
                    Spawns = new List<LaneSpawn>()
                    {
                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerCarRight ),
                            DelaySeconds = 0.4f,
                        },

                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerCarRight ),
                            DelaySeconds = 0.4f,
                        },

                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerCarRight ),
                            DelaySeconds = 2.5f,
                        }
                    }
                }
            );

            // Skips row 8 so it stays empty as the safe strip (BetweenLane) between road and
            // river; the river lanes then take rows 9 to 13.
            position++;

            // Setup the river!
            Lanes.Add(
                new Lane()
                {
                    MovementSpeed = 22,
                    SpawnY = BottomOffset - LaneSize * position++,
                    Spawns = new List<LaneSpawn>()
                    {
                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerLog4 ),
                            DelaySeconds = 3.5f,
                        },

                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerLog3 ),
                            DelaySeconds = 3.5f,
                        }
                    }
                }
            );

            Lanes.Add(
                new Lane()
                {
                    MovementSpeed = -25,
                    SpawnY = BottomOffset - LaneSize * position++,
                    Spawns = new List<LaneSpawn>()
                    {
                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerLog4 ),
                            DelaySeconds = 3.5f,
                        },

                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerLog3 ),
                            DelaySeconds = 4.5f,
                        }
                    }
                }
            );

            Lanes.Add(
               new Lane()
               {
                   MovementSpeed = 35,
                   SpawnY = BottomOffset - LaneSize * position++,
                   Spawns = new List<LaneSpawn>()
                    {
                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerLog4 ),
                            DelaySeconds = 3f,
                        },

                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerLog3 ),
                            DelaySeconds = 3.5f,
                        }
                    }
               }
           );

            Lanes.Add(
                new Lane()
                {
                    MovementSpeed = -30,
                    SpawnY = BottomOffset - LaneSize * position++,
                    Spawns = new List<LaneSpawn>()
                    {
                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerLog4 ),
                            DelaySeconds = 3f,
                        },

                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerLog3 ),
                            DelaySeconds = 4.5f,
                        }
                    }
                }
            );

            Lanes.Add(
                new Lane()
                {
                    MovementSpeed = 20,
                    SpawnY = BottomOffset - LaneSize * position++,
                    Spawns = new List<LaneSpawn>()
                    {
                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerLog4 ),
                            DelaySeconds = 3.5f,
                        },

                        new LaneSpawn()
                        {
                            SpawnType = typeof( BadgerLog3 ),
                            DelaySeconds = 4.5f,
                        }
                    }
                }
            );

            // Splits the screen width into five equal segments and centres one den in each. For
            // example, a width of 1000 gives segments of 200 and den centres at X + 100, 300, 500,
            // 700 and 900.
            int segmentWidth = ArcadeScreenRectangle.Width / 5;
            int sx = 0;

            for ( int i = 0; i < 5; ++i )
            {
                BadgerDen den = new BadgerDen();
                den.X = ArcadeScreenRectangle.X + sx + segmentWidth / 2 - den.Width / 2;
                // After the river lanes, position is 14, which matches EndLane.
                den.Y = BottomOffset - LaneSize * position;
                Dens.Add( den );
                sx += segmentWidth;
            }

            carBucket = new RandomBucket<int>();
            for ( int i = 0; i < 5; ++i )
            {
                carBucket.Add( i );
            }

            logBucket = new RandomBucket<int>();
            for ( int i = 5; i < 10; ++i )
            {
                logBucket.Add( i );
            }
        }

        /// <summary>
        /// The order matters: ResetPlayer needs Player to exist, the pre-run needs the player still
        /// off the board, and the dens and player are added only after the pre-run.
        /// </summary>
        public override void StartGame()
        {
            base.StartGame();

            Wave = 0;

            foreach ( Lane lane in Lanes )
            {
                // Gives each lane its own random starting delay, so spawns are staggered across
                // lanes.
                lane.SetInitialDelay( PixGame.Random.Next() * 2.0f );
            }

            // The total number of lives. ResetPlayer therefore shows two spare-life icons at the
            // start.
            numLives = 3;

            Player = new BadgerPlayer();
            ResetPlayer();

            // Simulate a few updates so we get some traffic
            inInitialSimulate = true;
            // 100 steps of 0.1 s advance about ten seconds of traffic. The player is not added
            // yet, so Player.Active is false and no car can hit it.
            for ( int i = 0; i < 100; ++i )
            {
                PixGame.Instance.Update( 0.1f );
            }
            inInitialSimulate = false;

            // Add dens after so they don't get wiped out on the update
            foreach ( var den in Dens )
            {
                PixGame.Instance.AddObject( den );
            }

            // Added last; BadgerPlayer.AddedToGame sets Active and resets its row counters.
            PixGame.Instance.AddObject( Player );
        }

        public override void StopGame()
        {
            base.StopGame();
        }

        /// <summary>
        /// Centres the player in the start row, restarts the 30 s timer and rebuilds the life
        /// icons. It is called on every start and respawn, after the player has been added.
        /// </summary>
        public void ResetPlayer()
        {
            Player.X = ArcadeScreenRectangle.Center.X - Player.Width / 2;
            Player.Y = BottomOffset - LaneSize * StartLane + ( LaneSize - Player.Height ) / 2;
            TimeLeft = 30.0f;

            lifeDisplay.Children.Clear();
            // Draws numLives - 1 icons because the life in play is not shown; for example, 3 lives
            // give 2 icons and the last life gives none.
            for ( int i = 0; i < numLives - 1; ++i )
            {
                lifeDisplay.Children.Add( new ImageElement( "BadgerLife" ) { HorizontalPadding = ArcadePixelScale * 2 } );
            }

            // Makes the UI lay out the changed icon row again.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        /// <summary>
        /// A life is lost here, but the game does not end yet: UpdateGame stops it when the 1.5 s
        /// respawn delay runs out with numLives at zero.
        /// </summary>
        public void PlayerDie()
        {
            Player.Die();
            respawnSeconds = 1.5f;
            numLives--;
        }

        public void PlayerReachedGoal()
        {
            PixGame.Instance.PlaySound( "BadgerPlayerGoal" );

            // Adds 10 points per started second left. For example, TimeLeft 12.3 rounds up to 13,
            // giving 100 + 130 = 230. Because UpdateGame kills the player below 1 s, the time
            // bonus is at least 10.
            Score += 100 + (int)Math.Ceiling( TimeLeft ) * 10;

            // Removing the player costs no life. RemovedFromGame clears Active, so UpdateGame
            // starts a 1 s countdown and then re-adds and resets the player.
            PixGame.Instance.RemoveObject( Player );
            respawnSeconds = 1.0f;

            // If all dens are filled, go to the next wave
            bool filled = true;
            // BadgerPlayer sets the reached den's Occupied before calling here, so that den
            // already counts as filled.
            foreach ( var den in Dens )
            {
                if ( !den.Occupied )
                {
                    filled = false;
                    break;
                }
            }

            if ( filled )
            {
                IncrementWave();
            }
        }

        /// <summary>
        /// Awards 500 points and empties every den for the next round.
        /// </summary>
        void IncrementWave()
        {
            Score += 500;

            // Reset all the dens
            foreach ( var den in Dens )
            {
                den.Occupied = false;
            }

            Wave++;

            // Wave is checked after the increment, so only waves 1 to 9 speed lanes up. From wave
            // 10 on, speeds stay as they are.
            if ( Wave < 10 )
            {
                // Each pick speeds up one road lane and one river lane by a factor of 1.3 (see
                // Lane.SpeedUp).
                Lanes[carBucket.Choose()].SpeedUp();
                Lanes[logBucket.Choose()].SpeedUp();
            }
        }

        public override void UpdateGame( float secondsElapsed )
        {
            base.UpdateGame( secondsElapsed );

            // If the player is not active...
            if ( !inInitialSimulate && !Player.Active )
            {
                // Respawn timing only runs outside the StartGame pre-run and only while the player
                // is off the board.
                respawnSeconds -= secondsElapsed;

                if ( respawnSeconds < 0 )
                {
                    // numLives reaches zero only through PlayerDie, so the game ends one respawn
                    // delay after the last death.
                    if ( numLives == 0 )
                    {
                        StopGame();
                        return;
                    }

                    PixGame.Instance.AddObject( Player );
                    ResetPlayer();
                }
            }

            // Lanes keep spawning while the player is dead or respawning, so traffic never pauses.
            foreach ( Lane lane in Lanes )
            {
                lane.Update( secondsElapsed );
            }

            if ( Player.Active )
            {
                TimeLeft -= secondsElapsed;

                // The player dies when less than one second remains. The display is updated only
                // while the player survives the check.
                if ( TimeLeft < 1.0f )
                {
                    PlayerDie();

                    PixGame.Instance.PlaySound( "BadgerPlayerSplat" );

                    ArcadeParticleSystem.EmitFromMask(
                        "BadgerSplat",
                        Player.X, Player.Y,
                        0.6f,
                        Player.Mask,
                        ArcadePixelScale,
                        (int)Player.Width, (int)Player.Height
                    );
                }
                else
                {
                    timeLeftDisplay.SetTime( TimeLeft );
                }
            }
        }

        /// <summary>
        /// Draws the background bands with the single white pixel image, tinted, over the base
        /// scene.
        /// </summary>
        public override void DrawGame()
        {
            base.DrawGame();

            // Draw the water
            var rect = new Rectangle( 0, 0, ArcadeScreenRectangle.Width, LaneSize * 5 );
            scene.DrawImage(
                PixGame.Instance.SingleWhitePixelImage,
                ArcadeScreenRectangle.X, BottomOffset - LaneSize * EndLane,
                0.9f,
                ref rect,
                new PixColor( 0, 74, 200 ) );

            // The one-row rectangle is reused for three strips: green at BetweenLane and the same
            // tan colour at StartLane and EndLane.
            rect = new Rectangle( 0, 0, ArcadeScreenRectangle.Width, LaneSize );
            scene.DrawImage(
                    PixGame.Instance.SingleWhitePixelImage,
                    ArcadeScreenRectangle.X, BottomOffset - LaneSize * BetweenLane,
                    0.9f,
                    ref rect,
                    PixColor.Green );

            scene.DrawImage(
                PixGame.Instance.SingleWhitePixelImage,
                ArcadeScreenRectangle.X, BottomOffset - LaneSize * StartLane,
                0.9f,
                ref rect,
                new PixColor( 184, 150, 77 ) );

            scene.DrawImage(
                    PixGame.Instance.SingleWhitePixelImage,
                    ArcadeScreenRectangle.X, BottomOffset - LaneSize * EndLane,
                    0.9f,
                    ref rect,
                    new PixColor( 184, 150, 77 ) );
        }
    }
}
