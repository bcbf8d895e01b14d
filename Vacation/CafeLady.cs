/*
 * Runs the café lady, who eats until the box fan stops and then asks the Cook to fix it. Her
 * complaint ends with Cook.FixFan as its callback, which starts the Cook's repair sequence. A save
 * flag picks between a first-time and a repeat wording.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class CafeLady : Speaker
    {
        public static CafeLady Instance { get; private set; }

        /// <summary>
        /// Blocks repeated complaints for one stop; it is reset once the fan turns again.
        /// </summary>
        private bool complained = false;

        public CafeLady()
        {
            Instance = this;
            Animation = new PixAnimation(PixGame.Instance.GetImage("CafeLady"), 8 * PixGame.PixelScale, 14 * PixGame.PixelScale);
            Animation.AddSequence("Eat", new int[] { 0, 0, 1, 0, 1, 1 }, 0.5f, true);
            Animation.AddSequence("Speak", new int[] { 2 }, 0.3f, false);
            Depth = 0.65f;
            Name = "Lady";
            LookAtString = "She's really doing\na number on that soup.";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Eat");
        }

        public override void SayText(string text, float seconds, Action endAction)
        {
            base.SayText(text, seconds, endAction);
            // Every spoken line switches her to the Speak frame.
            Animation.PlaySequence("Speak", 0f, true);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Clearing the flag as soon as the fan spins again lets the next stop trigger a new
            // complaint.
            if (complained && BoxFan.Instance.FanSpeed > 0f)
            {
                complained = false;
            }

            // She stays quiet while the Cook is in his catch-the-player phase. Her 3-second line
            // then calls Cook.FixFan, and the saved key makes later complaints say "again".
            if (!complained && BoxFan.Instance.FanSpeed == 0f && !Cook.Instance.CanCatchPlayer)
            {
                if (PixSaveState.HasKey("CafeLadyComplained"))
                {
                    SayText("Excuse me!\nThe fan has\nstopped again!", 3f, Cook.Instance.FixFan);
                }
                else
                {
                    SayText("Excuse me!\nThe fan has\nstopped!", 3f, Cook.Instance.FixFan);
                    PixSaveState.SetBool("CafeLadyComplained", true);
                }
                complained = true;
            }
        }
    }
}
