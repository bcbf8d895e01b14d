/*
 * Using the phone makes the player dial the front desk. If the clerk is free, he is sent to the
 * far side of this room's first door; otherwise there is no answer.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	/// <summary>
	/// The telephone that can be used to call the clerk
	/// </summary>
	public class RoomTelephone : InteractableEntity
	{
		public RoomTelephone()
			: base("Telephone")
		{
			ActionString = "Call front desk";
			Depth = 0.9f;
		}
		
		public override void Interact (RoomObject entity)
		{
			base.Interact (entity);
			
			if(entity is AdventurePlayer)
			{
				AdventureGameState.Instance.Player.Freeze();
				PixGame.Instance.PlaySound("PhoneDial", Volume);
				// The empty 1-second line is a dial delay; the player stays frozen until one of
				// the branches below unfreezes him.
				AdventureGameState.Instance.Player.SayText("", 1.0f, ()=>
					{
						// The clerk answers only when the game isn't in ActThree, or it is already
						// beaten, and his current animation is "Bustle".
						if((!PixSaveState.HasKey("ActThree") || PixSaveState.HasKey("BeatGame")) && HotelClerk.Instance.Animation.CurrentSequence.Name == "Bustle")
						{
							AdventureGameState.Instance.Player.Stop();
							AdventureGameState.Instance.Player.SayText("Can you please come up\nto my room? Thanks.", 3.0f, ()=>
								{
									AdventureGameState.Instance.Player.Unfreeze();
									HotelClerk.Instance.StartFindObject(Room.Doors[0].OtherDoor);
								});
						}
						else
						{
							AdventureGameState.Instance.Player.Unfreeze();
							AdventureGameState.Instance.Player.SayText("No answer...");
						}
					});
			}
		}
	}
}
