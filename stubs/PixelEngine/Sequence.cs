// Part of the replacement of the maker's PixelEngine library, written from the game's callers.
using System;

namespace PixelEngine
{
    /// <summary>One step of a ScriptedSequence: StartAction runs when it begins; it ends when FinishCheck
    /// returns true if FinishCheck is set, otherwise after StepLengthSeconds (0: on the next update).</summary>
    public class SequenceStep
    {
        public Action StartAction { get; set; }
        public float StepLengthSeconds { get; set; }
        public Func<ScriptedSequence, bool> FinishCheck { get; set; }
    }

    /// <summary>
    /// Runs its steps in order. Start (re)starts from the first step; adding the sequence to a scene
    /// starts it and the scene updates it; it can also be driven by hand with Update. A final step with
    /// neither length nor check just runs its action. Once finished, Update does nothing.
    /// </summary>
    public class ScriptedSequence : PixObject
    {
        private int stepIndex = -1;
        private float stepSeconds;
        private int generation;

        public ScriptedSequence()
        {
        }

        public SequenceStep[] Steps { get; set; }

        public bool Running { get { return stepIndex >= 0 && Steps != null && stepIndex < Steps.Length; } }
        public bool Finished { get { return Steps != null && stepIndex >= Steps.Length; } }

        public void Start()
        {
            generation++;
            EnterStep(0);
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Start();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (!Running) return;
            stepSeconds += secondsElapsed;
            SequenceStep step = Steps[stepIndex];
            bool done = step.FinishCheck != null ? step.FinishCheck(this) : stepSeconds >= step.StepLengthSeconds;
            if (done && Running && Steps[stepIndex] == step) EnterStep(stepIndex + 1);
        }

        private void EnterStep(int index)
        {
            int gen = generation;
            stepIndex = index;
            stepSeconds = 0;
            if (Steps == null || index >= Steps.Length) return;
            SequenceStep step = Steps[index];
            if (step.StartAction != null) step.StartAction();
            // The action may have restarted the sequence; then the restart wins.
            if (gen != generation) return;
            // A last step with neither length nor check only runs its action.
            if (index == Steps.Length - 1 && step.FinishCheck == null && step.StepLengthSeconds <= 0)
                stepIndex = Steps.Length;
        }
    }
}
