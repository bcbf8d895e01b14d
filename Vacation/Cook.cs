/*
 * Controls the cook, who normally wanders at random between WanderStartX and WanderEndX, switching
 * between bustling and standing. FixFan switches him into a scripted sequence. He walks to the
 * counter door and opens it, then steps out with a one-pixel Y shift and lower depth. He inspects
 * the fan, plugs in the outlet and walks back. Finally he reverses the shift and closes the door.
 * While he returns, CanCatchPlayer lets Update scold a player whose depth exceeds 0.7, once per
 * repair.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class Cook : BehavingActor
    {
        /// <summary>
        /// Countdown until the next random wander decision; it is not decremented while fixingFan
        /// is set.
        /// </summary>
        private float actionSeconds = 0f;
        private ScriptedSequence fanSequence;
        private bool fixingFan = false;
        private bool scoldedPlayer = false;

        public static Cook Instance { get; private set; }

        /// <summary>
        /// Ends of the wander range. WanderStartX is also where the repair starts and ends, and
        /// where a scolded player is sent.
        /// </summary>
        public float WanderStartX { get; set; }
        public float WanderEndX { get; set; }

        /// <summary>
        /// True only from plugging in the outlet until the door closes; CafeLady also reads it to
        /// hold back complaints.
        /// </summary>
        public bool CanCatchPlayer { get; private set; }

        public Cook()
        {
            Instance = this;
            Animation = new PixAnimation(PixGame.Instance.GetImage("Cook"), 9 * PixGame.PixelScale, 19 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("FaceIn", new int[] { 1 });
            Animation.AddSequence("Lean", new int[] { 2 });
            Animation.AddSequence("Bustle", new int[] { 1, 1, 2, 1, 1, 1, 2, 1, 1, 1, 1, 2, 2 }, 1f, true);
            Animation.AddSequence("WalkLeft", new int[] { 3, 4 }, 0f, true);
            Animation.AddSequence("WalkRight", new int[] { 5, 6 }, 0f, true);
            RunSpeed = PixGame.PixelScale * 150;
            Depth = 0.75f;
            Name = "Cook";
            LookAtString = "He certainly looks\nthe part.";
            fanSequence = new ScriptedSequence();
            fanSequence.Steps = new SequenceStep[]
            {
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        SayText("Coming!", 2f);
                        GoToX(WanderStartX);
                    },
                    FinishCheck = (sequence) => { return !Moving; }
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        Animation.PlaySequence("Stand");
                    },
                    StepLengthSeconds = 0.5f
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        CounterDoor.Instance.Open();
                    },
                    StepLengthSeconds = 0.5f
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        // Moving down a pixel and dropping depth from 0.75 to 0.31 takes him out
                        // of the counter; the later step reverses both exactly.
                        Y += PixGame.PixelScale;
                        Depth = 0.31f;
                    },
                    StepLengthSeconds = 0.5f
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        GoToX(BoxFan.Instance.MidX);
                    },
                    FinishCheck = (sequence) => { return !Moving; }
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        Animation.PlaySequence("Lean");
                    },
                    StepLengthSeconds = 2f
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        SayText("???", 2f);
                    },
                    StepLengthSeconds = 3f
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        GoToX(FanPowerOutlet.Instance.MidX);
                    },
                    FinishCheck = (sequence) => { return !Moving; }
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        Animation.PlaySequence("Lean");
                    },
                    StepLengthSeconds = 3f
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        FanPowerOutlet.Instance.PlugIn();
                        // The lady's thanks is chained to the end of his 3-second line, and the
                        // catch window opens as he starts walking back.
                        SayText("That should do it!", 3f, () => { CafeLady.Instance.SayText("Thank you!"); });
                        GoToX(WanderStartX);
                        CanCatchPlayer = true;
                    },
                    FinishCheck = (sequence) => { return !Moving; }
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        Animation.PlaySequence("FaceIn");
                    },
                    StepLengthSeconds = 0.5f
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        Y -= PixGame.PixelScale;
                        Depth = 0.75f;
                    },
                    StepLengthSeconds = 0.5f
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        CounterDoor.Instance.Close();
                        // Ends the repair: Update returns to wandering and the catch window
                        // closes.
                        fixingFan = false;
                        CanCatchPlayer = false;
                    }
                }
            };
        }

        public void FixFan()
        {
            fixingFan = true;
            // Resets the catch state so each repair can scold the player once.
            CanCatchPlayer = false;
            scoldedPlayer = false;
            fanSequence.Start();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (fixingFan)
            {
                fanSequence.Update(secondsElapsed);

                // Freezes the player, and after his 2-second line walks the player to
                // WanderStartX, calls CounterDoor.PlayerLeave and unfreezes; scoldedPlayer stops
                // this from repeating every frame.
                if (CanCatchPlayer && !scoldedPlayer && AdventureGameState.Instance.Player.Depth > 0.7f)
                {
                    AdventureGameState.Instance.Player.Freeze();
                    SayText("Hey!\nGet out of there!", 2f, () =>
                    {
                        AdventureGameState.Instance.Player.SayText("Oops!", 2f);
                        AdventureGameState.Instance.Player.GoToX(WanderStartX, () =>
                        {
                            CounterDoor.Instance.PlayerLeave();
                            AdventureGameState.Instance.Player.Unfreeze();
                        });
                    });
                    scoldedPlayer = true;
                }
            }
            else
            {
                actionSeconds -= secondsElapsed;
                if (actionSeconds < 0f)
                {
                    Stop();
                    // The destination is interpolated across the range; a value of 0.4 from Next
                    // lands 40% of the way from WanderStartX to WanderEndX.
                    float destination = WanderStartX + (WanderEndX - WanderStartX) * PixGameBase.Random.Next();
                    bool bustle = PixGameBase.Random.Next() < 0.5f;
                    GoToX(destination, () => { Animation.PlaySequence(bustle ? "Bustle" : "Stand"); });
                    // For the same 0.4 the wait is 5 + 4 = 9 seconds, halved to 4.5 when bustling.
                    actionSeconds = 5f + PixGameBase.Random.Next() * 10f;
                    if (bustle) actionSeconds /= 2f;
                }
            }
        }
    }
}
