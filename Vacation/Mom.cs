/*
 * Mom sits in place, drinking or eating crackers depending on the story act recorded in the save
 * flags. Her constructor chooses the prompt text from those flags when the object is built.
 * Interact runs a scripted exchange in act one, where she hands over a Cracker, and in act three
 * before the brother has ice cream, where one request for money is turned down.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class Mom : BehavingActor
    {
        public Mom()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Mom"), 9 * PixelScale, 14 * PixelScale);
            Animation.AddSequence("Drink", new int[] { 0, 0, 1, 0, 1, 1 }, 0.5f, true);
            Animation.AddSequence("EatCrackers", new int[] { 2, 3, 3, 3, 2, 3 }, 0.5f, true);
            Depth = 0.65f;
            Name = "Mom";
            Behavior = EActorBehavior.None;

            // Flags are checked from ActThree down, so with both ActOne and ActTwo set, the
            // act-two look text wins over the cracker prompt.
            if (PixSaveState.HasKey("ActThree") && !PixSaveState.HasKey("BrotherHasIceCream"))
                ActionString = "Ask Mom for Ice Cream money";
            else if (PixSaveState.HasKey("ActTwo"))
                LookAtString = "She seems to be\nenjoying herself.";
            else if (PixSaveState.HasKey("ActOne"))
                ActionString = "Ask Mom for a Cracker";
            else
                LookAtString = "She didn't waste\nany time getting\ncomfortable.";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Mom eats crackers only after ActOne and before ActTwo, the same window as the
            // cracker prompt.
            if (PixSaveState.HasKey("ActOne") && !PixSaveState.HasKey("ActTwo"))
                Animation.PlaySequence("EatCrackers");
            else
                Animation.PlaySequence("Drink");
        }

        public override void Update(float secondsElapsed)
        {
 	        base.Update(secondsElapsed);
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);
            // Only the player triggers dialog; other entities get only the base interaction.
            if (entity is AdventurePlayer)
            {
                if (PixSaveState.HasKey("ActThree") && !PixSaveState.HasKey("BrotherHasIceCream"))
                {
                    if (PixSaveState.HasKey("AskedMomForMoney"))
                    {
                        AdventureGameState.Instance.Player.SayText("She already said no...");
                        return;
                    }
                    // The flag is set before the dialog starts, so every later interaction in this
                    // act gets the refusal line.
                    PixSaveState.SetBool("AskedMomForMoney", true);
                    AdventureGameState.Instance.Player.Freeze();
                    // The player stays frozen through the whole chain and is unfrozen by the
                    // innermost callback.
                    AdventureGameState.Instance.Player.SayText("Can I have some money\nto buy Ice Cream?", 2, () =>
                        SayText("I already gave your Brother\nmoney for both of you.", 4, () =>
                            AdventureGameState.Instance.Player.SayText("No wonder he had\n*two* scoops...", 3, () =>
                                AdventureGameState.Instance.Player.Unfreeze())));
                    return;
                }

                if (PixSaveState.HasKey("ActOne") && !PixSaveState.HasKey("ActTwo"))
                {
                    // When CanPickup(null) is false, nothing happens and no cracker is given.
                    if (AdventureGameState.Instance.Player.CanPickup(null))
                    {
                        AdventureGameState.Instance.Player.Freeze();
                        AdventureGameState.Instance.Player.SayText("Mom, can I have\na cracker?", 2, () =>
                            SayText("Sure, honey.", 2, GiveCracker));
                    }
                }
            }
        }

        /// <summary>
        /// Final step of the cracker exchange: releases the player and puts a new Cracker into the
        /// player's Item slot.
        /// </summary>
        void GiveCracker()
        {
            AdventureGameState.Instance.Player.Unfreeze();
            AdventureGameState.Instance.Player.SayText("Well, that was\neasy...", 2);
            AdventureGameState.Instance.Player.Item = new Cracker();
        }
    }
}
