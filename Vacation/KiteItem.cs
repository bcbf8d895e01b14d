/*
 * A kite item that starts broken unless the "FixedKite" save key exists. Combining it with a
 * FishingLineItem repairs it and saves that repair. Once repaired, using it in the "MainStreet"
 * zone with empty hands swaps the item for a flying Kite. The first flight shows a one-time
 * controls popup and pauses the game until Continue resumes it.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class KiteItem : InventoryItem
    {
        public KiteItem()
            : base("KiteItem")
        {
            IsInteractable = true;
            IsItemInteractable = true;
            ActionString = "Fly Kite";

            // Read from the save on construction, so a repair made earlier persists into new
            // instances.
            Broken = !PixSaveState.HasKey("FixedKite");
        }

        public bool Broken { get; set; }

        public override string Name
        {
            get
            {
                return Broken ? "Broken Kite" : "Kite";
            }
        }

        public override void Interact(RoomObject entity)
        {
            // Only the player can fly the kite; other entities are ignored.
            if (entity is AdventurePlayer)
            {
                // The order of checks sets which reason is given: broken first, then being outside
                // the street zone, then full hands.
                if (Broken)
                {
                    AdventureGameState.Instance.Player.SayText("It's broken.\nIt doesn't have any string.");
                }
                else if (AdventureGameState.Instance.CurrentRoom.Zone != "MainStreet")
                {
                    AdventureGameState.Instance.Player.SayText("Not inside!");
                }
                else if (AdventureGameState.Instance.Player.Item != null)
                {
                    AdventureGameState.Instance.Player.SayText("My hands are full!");
                }
                else
                {
                    Kite kite = new Kite();
                    // The flying kite takes the item's X and joins the scene rather than the room,
                    // while the item leaves its room.
                    kite.X = X;
                    Scene.AddObject(kite);
                    Room.RemoveObject(this);

                    // "KiteTip" is set before the popup, so the hint shows once across saves. The
                    // game stays paused until the Continue button's action resumes it.
                    if (!PixSaveState.HasKey("KiteTip"))
                    {
                        PixSaveState.SetBool("KiteTip", true);
                        PixGame.Instance.PauseGame();
                        AdventureGameState.Instance.ShowPopup((PixGameBase.IsTouchOnly ? "Use the Up/Down arrows to\nraise/lower kite." : "Use Up/Down on the Left Thumbstick\nor D-pad to raise/lower kite."),
                            new DialogInput[]{
                                new DialogInput() { Text = "Continue", ButtonName="ContinueOrBack", Action = PixGame.Instance.ResumeGame, CloseOnInput = true }});
                    }
                }
            }
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            // Fishing line is accepted only while the kite is still broken.
            return Broken && item is FishingLineItem;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Attach Fishing Line to Kite";
        }

        public override void ItemInteract(InventoryItem item)
        {
            // Clearing the held item consumes the fishing line.
            AdventureGameState.Instance.Player.Item = null;
            Broken = false;
            PixSaveState.SetBool("FixedKite", true);
            PixGame.Instance.PlaySound("DefaultItem", Volume);
        }
    }
}
