using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The parrot on its perch next to the radio. It bobs to the music and pecks at anyone who
    /// touches the radio, unless it is busy eating a cracker.
    /// </summary>
    public class Parrot : Speaker
    {
        public static Parrot Instance { get; private set; }

        /// <summary>
        /// True for a while after it is given a cracker.
        /// </summary>
        public bool Eating
        {
            get { return eatSeconds > 0; }
        }

        private float eatSeconds = 0;

        public Parrot()
        {
            Instance = this;
            Animation = new PixAnimation(PixGame.Instance.GetImage("Parrot"), 6 * PixGame.PixelScale, 8 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 }, 0, false);
            Animation.AddSequence("BobToMusic", new int[] { 0, 1 }, 2f, true);
            Animation.AddSequence("Peck", new int[] { 2 }, 2f, false);
            Animation.AddSequence("Eat", new int[] { 3, 4 }, 4f, true);
            Name = "Parrot";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // The radio plays from act one until act two.
            if (PixSaveState.HasKey("ActOne") && !PixSaveState.HasKey("ActTwo"))
                Animation.PlaySequence("BobToMusic");
            else
                Animation.PlaySequence("Stand");
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return item is Cracker && !Eating;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Give " + item.Name + " to Parrot";
        }

        public override void ItemInteract(InventoryItem item)
        {
            // The cracker is used up; a new one can be had from Mom.
            AdventureGameState.Instance.Player.Item = null;
            PixGame.Instance.PlaySound("Crunch", Volume);
            Animation.PlaySequence("Eat");
            eatSeconds = 10f;
        }

        /// <summary>
        /// Its answer to a hand on the radio while it is not eating.
        /// </summary>
        public void Peck()
        {
            PixGame.Instance.PlaySound("Parrot", Volume);
            // "Peck" shows once, then the previous sequence goes on.
            Animation.PlaySequence("Peck", 0, true);
            AdventureGameState.Instance.Player.SayText("Ow!", 2);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (eatSeconds > 0)
            {
                eatSeconds -= secondsElapsed;
                if (eatSeconds <= 0)
                {
                    Animation.PlaySequence(Radio.Instance.PlayingMusic ? "BobToMusic" : "Stand");
                }
            }
        }
    }
}
