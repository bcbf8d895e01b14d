/*
 * Holds the beach's physics objects. FloatingObject adds water behaviour to MovingRoomObject:
 * inside the water zone it pushes DX with the water force, applies drag, and turns bounces into
 * splashes. BeachBall, Raft and FishingBobber build on it. OceanSound is an invisible object that
 * loops the wave sound and updates its volume every frame.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class OceanSound : RoomObject
	{
		PixSoundInstance oceanSound;
		
		public OceanSound()
		{
			Visible = false;
			VolumeDecayFactor = 500;
		}
		
		public override void AddedToGame ()
		{
			base.AddedToGame ();
			// Starts looping at zero volume; Update raises it to Volume on each frame after this.
			oceanSound = PixGame.Instance.StartSound("BeachWaves", true, 0.0f);
		}
		
		public override void RemovedFromGame ()
		{
			base.RemovedFromGame ();
			if(oceanSound != null)
			{
				oceanSound.Stop();
				oceanSound = null;
			}
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update(secondsElapsed);
			
			if(oceanSound != null)
			{
				oceanSound.SetVolume(Volume);
			}
		}
	}
	
	public class FloatingObject : MovingRoomObject
	{
		public float Drag
		{
			get;
			set;
		}
		
		public FloatingObject()
		{
			// Multiplies DX on every Update while the object is in the water, so a drag of 0.98
			// removes 2% of the speed per frame.
			Drag = 0.98f;
			Gravity = PixGame.PixelScale*7*7;
		}
		
		public bool InWater
		{
			get
			{
				// The object counts as in the water when it is in an Ocean, Pier or Beach room,
				// its bottom is at or below FloorMid, and its middle is left of WaterStart plus 3
				// pixels.
				return (Room is Ocean || Room is Pier || Room is Beach) && Y >= Room.FloorMid-Height && MidX < InGame.Instance.WaterStart+PixGame.PixelScale*3;
			}
		}
		
		public override bool CheckLeftEdge ()
		{
			// The left edge is only enforced on the Pier, and the right edge only on the two
			// MainStreet2 rooms; elsewhere the check passes.
			if(Room is Pier)
				return base.CheckLeftEdge();
			else
				return true;
		}
		
		public override bool CheckRightEdge ()
		{
			if(Room is MainStreet2 || Room is MainStreet2_2)
			{
				return base.CheckRightEdge();
			}
			else
				return true;
		}
		
		public override void Bounce ()
		{
			if(InWater)
			{
				// Splash strength is |DY| divided by 50 pixels and capped at 1. For example, DY =
				// 25*PixelScale gives 0.5, and anything below 0.1 lands silently.
				float splashVolume = Math.Min(Math.Abs(DY)/(PixGame.PixelScale*50), 1.0f);
				DY = 0;
				Y = FloorLevel-Height;
				if(splashVolume > 0.1f)
				{
					PixGame.Instance.PlaySound("Splash", Volume*splashVolume);
					// Emits one water particle for each pixel column of the object's width.
					for(int i = 0; i < Width/PixGame.PixelScale; i++)
					{
						InGame.Instance.PixelParticleSystem.Emit("WaterSplash", X+i*PixGame.PixelScale, BoundingBox.Bottom-PixGame.PixelScale, DX * 0.5f, 0, 0.2f, new PixColor(52, 150, 189));
					}
				}
			}
			else
				base.Bounce();
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			
			if(InWater)
			{
				DX += InGame.Instance.GetWaterForce(MidX) * secondsElapsed;
				DX *= Drag;
			}
		}
	}
	
	public class BeachBall : FloatingObject
	{
		public static BeachBall Instance
		{
			get;
			private set;
		}
		
		public override Room Room 
		{
			get
			{
				if(base.Room == null)
					return null;
				// Finds the room from the zone and the current X on every read, so a ball that
				// rolls across rooms reports the room it is now in.
				return AdventureGameState.Instance.GetContainingRoom(base.Room.Zone, X, -10);
			}
			set
			{
				base.Room = value;
			}
		}
		
		public BeachBall()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("BeachBall"), 8*PixGame.PixelScale, 7*PixGame.PixelScale);
			Animation.AddSequence("RollLeft", new int[] {0,1,2,3,4,5,6,7,8}, 2.0f, true);
			Animation.AddSequence("RollRight", new int[] {8,7,6,5,4,3,2,1,0}, 2.0f, true);
			
			BounceSound = "BeachBall";
			
			Restitution = 0.7f;
			
			Depth = 0.145f;
			CollisionPriority = 0.6f;
			
			ActionString = "Kick Beach Ball";
			
			Instance = this;
		}
		
		public override void AddedToGame ()
		{
			base.AddedToGame ();
		}
		
		public override void Interact (RoomObject entity)
		{
			base.Interact (entity);
			
			if(entity is MovingActor)
			{
				// A kick sets DX to 30 pixels per second, sends it left only if the kicker is
				// playing "WalkLeft", and launches it upward with DY = -60 pixels.
				DX = PixGame.PixelScale*30;
				if(entity.Animation.CurrentSequence.Name == "WalkLeft")
				{
					DX = -DX;
				}
				Animation.PlaySequence(DX > 0 ? "RollRight" : "RollLeft");
				DY = PixGame.PixelScale*-60;
				PixGame.Instance.PlaySound("BeachBall", Volume);
			}
		}
		
		public override void HitWall ()
		{
			Hit ();
			
			DX = -DX;
			Animation.PlaySequence(DX > 0 ? "RollRight" : "RollLeft");
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			// Animation speed follows horizontal speed: right after a kick it is 30*0.6 = 18.
			Animation.CurrentSequence.AnimationSpeed = Math.Abs(DX/PixGame.PixelScale*0.6f);
		}
	}
	
	public class Raft : FloatingObject
	{
		bool rowing = false;
		float strength = 1.0f;
		int lastFrame;
		
		public bool Patched
		{
			get;
			set;
		}
		
		public override string ActionString
		{
			get
			{
				// Offers "Get in Raft" when idle and "Exit Raft" while on land. While rowing in
				// the water it offers no action, so the player can't leave mid-water.
				if(!rowing)
					return "Get in Raft";
				else if(!InWater)
					return "Exit Raft";
				else
					return null;
			}
		}
		
		public Raft()
		{
			Image = PixGame.Instance.GetImage("Raft");
			
			Drag = 0.96f;
			Depth = 0.35f;
		}
		
		public override void AddedToGame()
		{
			base.AddedToGame();
			rowing = false;
		}
		
		public override bool CanItemInteract (InventoryItem item)
		{
			return item is Gum;
		}
		
		public override string GetItemInteractText (InventoryItem item)
		{
			return "Patch Raft with Gum";
		}
		
		public override void ItemInteract (InventoryItem item)
		{
			Patched = true;
			PixSaveState.SetBool("PatchedRaft",true);
			
			PixGame.Instance.PlaySound("DefaultItem", Volume);
			
			AdventureGameState.Instance.Player.Item = null;
			
			AdventureGameState.Instance.Player.SayText("That should hold it\nfor long enough.");
		}
		
		public override void Interact (RoomObject entity)
		{
			base.Interact (entity);
			
			if(entity is AdventurePlayer)
			{
				if(!rowing)
				{
					// An unpatched raft is replaced by a RaftItem at the same X, and this object
					// leaves the room.
					if(!Patched)
					{
						PixGame.Instance.PlaySound("GumBlow", Volume);
						AdventureGameState.Instance.Player.SayText("Argh!\nThere's a hole in it!");
						RaftItem raftItem = new RaftItem();
						raftItem.Patched = Patched;
						raftItem.X = X;
						raftItem.FloorLevel = Room.FloorMid;
						Room.AddObject(raftItem, Room.FloorMid);
						
						Room.RemoveObject(this);
					}
					else
					{
						AdventureGameState.Instance.Player.CanMove = false;
						AdventureGameState.Instance.Player.Animation.PlaySequence("Row");
						AlignPlayer();
						rowing = true;
					}
				}
				else if(!InWater) // get off it!
				{
					AdventureGameState.Instance.Player.Animation.PlaySequence("WalkLeft");
					AdventureGameState.Instance.Player.CanMove = true;
					rowing = false;
					// Clears pending input so the key press that exited the raft isn't handled
					// again this frame.
					PixGame.InputManager.ClearPressed();
				}
			}
		}
		
		private void AlignPlayer()
		{
			AdventureGameState.Instance.Player.DX = 0;
			AdventureGameState.Instance.Player.X = X+PixGame.PixelScale*5;
			AdventureGameState.Instance.Player.Y = Y-PixGame.PixelScale*5;
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			
			// strength is in [0,1), so a full axis gives a stroke speed between 15 and 25.
			float rowSpeed = PixGame.InputManager.GetAxis("MoveLeftRight")*(15+strength*10);
			if(rowSpeed > 0 && !InWater) // no forward movement on land
			{
				rowSpeed = 0;
			}
			if(rowing)
			{
				AdventureGameState.Instance.Player.Animation.CurrentSequence.AnimationSpeed = Math.Abs(rowSpeed)/PixGame.PixelScale;
				
				int frame = AdventureGameState.Instance.Player.Animation.CurrentFrame;
				// Each change of animation frame is handled only once, by tracking lastFrame.
				if(frame != lastFrame)
				{
					// A stroke lands when the rowing animation reaches frame 0 while going left or
					// frame 1 while going right. For example, with axis -1 and strength 0.5,
					// rowSpeed is -20 and DX drops by 160.
					if(rowSpeed < 0 && frame == 0 || rowSpeed > 0 && frame == 1)
					{
						// add boost
						DX += rowSpeed*8;
						if(rowSpeed < 0 || InWater)
						{
							// The volume uses the old strength, and the next stroke's strength is
							// rolled only after that.
							PixGame.Instance.PlaySound("Row", Volume*(0.5f+strength*0.5f));
						}
						strength = (float)PixGame.Random.NextDouble();
					}
					lastFrame = frame;
				}
				// Pins the player to the raft on every frame while rowing.
				AlignPlayer();
			}
		}
	}
	
	public class FishingBobber : FloatingObject, IFishingLineEndpoint
	{
		public static FishingBobber Instance
		{
			get;
			private set;
		}
		
		public FishingBobber()
		{
			Image = PixGame.Instance.GetImage("FishingBobber");
			
			Depth = 0.2f;
			Instance = this;
		}
		
		public override void AddedToGame()
		{
			base.AddedToGame();
		}
		
		public Vector2 Offset
		{
			get
			{
				// The point, 2 pixels in from the bobber's origin, that this object reports
				// through IFishingLineEndpoint.
				return new Vector2(PixGame.PixelScale*2, 0);
			}
		}
	}
}
