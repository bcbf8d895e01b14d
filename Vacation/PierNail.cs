/*
 * A pier nail that the fishing bobber can be tied to while the player overlaps the bobber. Tying
 * sets and saves TiedBobber, starts Dad's catch and plays a sound. After that, Update pins the
 * bobber's X one game pixel right of the nail every frame. AddedToGame restores the tied state
 * from the save.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{	
	public class PierNail : InteractableEntity
	{
		private bool tied;
		
		public override string ActionString
		{
			get
			{
				if(!tied && PixelCollision.CheckCollision(AdventureGameState.Instance.Player, FishingBobber.Instance))
				{
					return "Tie fishing line to nail";
				}
				
				return base.ActionString;
			}
		}
		
		public override string LookAtString
		{
			get
			{
				return tied?"The fishing line\nis tied to it.":"It's a nail";
			}
		}
		
		public PierNail ()
		{
			Image = PixGame.Instance.GetImage("Nail");
		
			CollisionEnabled = true;
			
			Name = "Nail";
			
			CollisionPriority = 0.9f;
		}
		
		public override void AddedToGame ()
		{
			base.AddedToGame ();
			
			if(PixSaveState.HasKey("TiedBobber"))
			{
				tied = true;
			}
		}
		
		public override void Interact (RoomObject entity)
		{
			// Ties only under the same conditions that make ActionString offer tying; every other
			// case falls through to the base interaction.
			if(!tied && entity is AdventurePlayer && PixelCollision.CheckCollision(AdventureGameState.Instance.Player, FishingBobber.Instance))
			{
				tied = true;
				
				PixSaveState.SetBool("TiedBobber", true);
				PixSaveState.Save();
				
				Dad.Instance.StartCatch();
				
				PixGame.Instance.PlaySound("DefaultItem", Volume);
			}
			else
			{
				base.Interact (entity);
			}
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			
			// The null check skips the pinning when no bobber instance exists.
			if(tied && FishingBobber.Instance != null)
			{
				FishingBobber.Instance.X = X + PixGame.PixelScale;
			}
		}
	}
}
