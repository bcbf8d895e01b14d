/*
 * A door that the player can prop open by using a Doorstop on it. PropOpen gives both this door
 * and its OtherDoor open images and a "Ladder" sound, and keeps the old sounds so that Close can
 * put them back. Draw adds the doorstop sprite while the door is open.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class DoorstopDoor : AdventureLib.Door
	{
		public bool Open
		{
			get;
			private set;
		}
		
		PixImage closedImage;
		
		string doorSoundBak;
		string otherDoorSound;
		
		public DoorstopDoor(string imageName)
			: base(imageName)
		{
			closedImage = Image;
			OpenAction = CheckOpen;
		}
		
		private bool CheckOpen(PixEntity entity)
		{
			return true;
		}
		
		public override bool CanItemInteract (InventoryItem item)
		{
			return item is Doorstop;
		}
		
		public override string GetItemInteractText (InventoryItem item)
		{
			// Returns null once the door is propped, so the prompt disappears even though
			// CanItemInteract still accepts a Doorstop.
			return Open || !(item is Doorstop) ? null : "Prop open door with doorstop";
		}
		
		public override void ItemInteract (InventoryItem item)
		{
			// Runs before PropOpen replaces DoorSound, so the door's own sound plays rather than
			// "Ladder".
			PixGame.Instance.PlaySound(DoorSound, Volume);
			AdventureGameState.Instance.Player.Item = null;
			PropOpen(item as Doorstop);
		}
		
		static PixImage doorstopImage = PixGame.Instance.GetImage("DoorstopOnDoor");
		
		public void PropOpen(Doorstop doorStop)
		{
			// This door takes the other side's current image, and Close hands that image back to
			// OtherDoor.
			Image = OtherDoor.Image;
			doorSoundBak = DoorSound;
			DoorSound = "Ladder";
			
			OtherDoor.Image = PixGame.Instance.GetImage("DoorOpen");
			otherDoorSound = OtherDoor.DoorSound;
			OtherDoor.DoorSound = "Ladder";
			OtherDoor.ActionString = "Go inside";
			
			Depth = 0.9f;
			// Raises the door by 2 pixels and lowers the entity offset by the same amount; Close
			// undoes both shifts.
			Y -= PixGame.PixelScale*2;
			DoorEntityYOffset += PixGame.PixelScale*2;
			
			ActionString = "Go outside";
			Open = true;
			
			// The doorstop stays in the room, hidden and without gravity, with a back reference to
			// this door.
			doorStop.X = BoundingBox.Right-doorStop.Width;
			Room.AddObject(doorStop, BoundingBox.Bottom);
			doorStop.Gravity = 0;
			doorStop.Visible = false;
			doorStop.Door = this;
		}
		
		public void Close()
		{
			Open = false;
			OtherDoor.Image = Image;
			OtherDoor.DoorSound = otherDoorSound;
			Image = closedImage;
			DoorSound = doorSoundBak;
			
			Y += PixGame.PixelScale*2;
			DoorEntityYOffset -= PixGame.PixelScale*2;
			
			ActionString = OtherDoor.ActionString = "Open door";
			
			PixGame.Instance.PlaySound(DoorSound, Volume);
		}
		
		public override void Interact (RoomObject entity)
		{
			base.Interact (entity);
		}
		
		public override void Draw ()
		{
			base.Draw ();
			
			if(Open)
			{
				Scene.DrawImage(doorstopImage, BoundingBox.Right-PixGame.PixelScale*4, BoundingBox.Bottom, Depth);
			}
		}
	}
}
