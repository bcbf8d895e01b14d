using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The neighbour tanning on the beach, with his lotion beside him. Every so often he puts some
    /// on, and then the lotion can't be taken. Lotion given back to him is used the next time; once
    /// it is the itching lotion, he leaves the beach for good and his spot is free.
    /// </summary>
    public class NeighborTanning : ItemContainer
    {
        public static NeighborTanning Instance { get; private set; }

        /// <summary>
        /// True while he is putting lotion on.
        /// </summary>
        public bool GettingLotion { get; private set; }

        private float lotionSeconds = 4f;
        private bool itching = false;
        private bool gone = false;

        public NeighborTanning()
        {
            Instance = this;
            Animation = new PixAnimation(PixGame.Instance.GetImage("NeighborTanning"), 18 * PixGame.PixelScale, 7 * PixGame.PixelScale);
            Animation.AddSequence("Tan", new int[] { 0 }, 0, false);
            Animation.AddSequence("Lotion", new int[] { 1, 2 }, 2f, true);
            Animation.AddSequence("Itch", new int[] { 3, 4 }, 6f, true);
            Animation.PlaySequence("Tan");
            Open = true;
            // The lotion stands just right of him.
            ItemXOffset = 18 * PixGame.PixelScale;
            ItemYOffset = 7 * PixGame.PixelScale;
            Name = "Neighbor";
            LookAtString = "He's working\non his tan.";
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return Item == null && item is SuntanLotion;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.Name + " back";
        }

        public override void ItemInteract(InventoryItem item)
        {
            if (AddItem(item, true))
            {
                AdventureGameState.Instance.Player.Item = null;
                PixGame.Instance.PlaySound(item.Sound, Volume);
                // He reaches for returned lotion soon.
                lotionSeconds = 2f;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (gone)
            {
                return;
            }

            lotionSeconds -= secondsElapsed;
            if (itching)
            {
                if (lotionSeconds < 0)
                {
                    Leave();
                }
                return;
            }

            if (lotionSeconds < 0)
            {
                if (GettingLotion)
                {
                    GettingLotion = false;
                    Animation.PlaySequence("Tan");
                    // Lotion again after 5 to 10 seconds.
                    lotionSeconds = 5 + PixGame.Random.Next() * 5;
                }
                else if (Item != null)
                {
                    GettingLotion = true;
                    lotionSeconds = 2;

                    // CleaningSolution renames the lotion; the name is all that changes.
                    if (Item.Name == "Itching Lotion")
                    {
                        // He scratches for three seconds, then leaves.
                        itching = true;
                        lotionSeconds = 3;
                        Animation.PlaySequence("Itch");
                    }
                    else
                    {
                        Animation.PlaySequence("Lotion");
                    }
                }
                else
                {
                    lotionSeconds = 1;
                }
            }
        }

        /// <summary>
        /// He takes his lotion and goes, and the beach spot he lay on is free from now on.
        /// </summary>
        void Leave()
        {
            gone = true;
            PixSaveState.SetBool("NeighborGone", true);
            PixSaveState.Save();

            Room room = Room;
            BeachSpot spot = new BeachSpot();
            spot.X = X;
            RemoveItem(Item, true);
            room.RemoveObject(this);
            room.AddObject(spot, room.FloorFront);
        }
    }
}
