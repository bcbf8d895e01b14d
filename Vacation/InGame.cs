/*
 * Sets up and runs the main play state of a beach-town adventure. The constructor registers
 * particle types and adds hidden overlay buttons. Start reloads the save flags, builds the rooms
 * and doors through CreateRooms, then places the player, characters, truck and clouds according to
 * which flags are set. Update and DrawImages drive the music-note particles and, once ShowCredits
 * has run, wait for the skip button. Stop clears the notes and saves, so progress is written
 * whenever the state ends.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class InGame : AdventureGameState
	{
		/// <summary>
		/// World X where the water wave has zero phase offset; GetWaterForce measures every
		/// position relative to it.
		/// </summary>
		public float WaterStart { get; set; }
		public static InGame Instance { get { return AdventureGameState.Instance as InGame; } }
		public VacationPlayer Player { get { return base.Player as VacationPlayer; } }
		private AdventureLib.Door hotelRoomDoor;
		public DoorstopDoor HotelDoor { get; private set; }
		private PixelEngine.DialogButton skipCreditsButton;
		public PixParticleSystem NoteParticleSystem { get; private set; }
		public bool InCredits { get; private set; }
		public VerticalStack KiteArrows { get; private set; }
		
		/// <summary>
		/// Phase is time + (WaterStart - x) / PixelScale * 0.1, so moving 10 * PixelScale to the
		/// right lowers the phase by one radian. A point of constant phase therefore travels right
		/// at 10 * PixelScale per second. The sine is floored at -0.1 before scaling, so the force
		/// ranges from -2 * PixelScale (weak backward push) up to 20 * PixelScale at a crest.
		/// </summary>
		public float GetWaterForce(float x)
		{
			// While the wind is technically constant,
			// the water follows a sine wave
			float time = PixGame.Instance.TotalSecondsElapsed;
			return PixGame.PixelScale * 20 * Math.Max((float)Math.Sin(time + (WaterStart - x) / PixGame.PixelScale * 0.1f), -0.1f);
		}
		
		public InGame()
		{
			// Room size is a static on Room, so it must be set before any room is built in Start.
			AdventureLib.Room.RoomWidth = 128 * PixGame.PixelScale;
			AdventureLib.Room.RoomHeight = 42 * PixGame.PixelScale;

			PixelParticleSystem.AddParticleType("WaterSparkle", new WaterParticle {
				Duration = 3f, DurationRand = 0f, Fade = true });
			
			PixelParticleSystem.AddParticleType("WaterSplash", new SimplePhysicsParticle {
				Frames = new int[] { 0 }, Duration = 1f, DurationRand = .5f,
				DX = 0, DY = PixGame.PixelScale * -10,
				VelocityRand = PixGame.PixelScale * 5, Gravity = PixGame.PixelScale * 5 * 5,
				Fade = true });
			
			// Notes get their own particle system sized to the note image, separate from the
			// shared PixelParticleSystem used for water.
			var image = PixGame.Instance.GetImage("MusicNote");
			NoteParticleSystem = new PixelEngine.PixParticleSystem(image, image.Width, image.Height, 10);
			NoteParticleSystem.AddParticleType("MusicNote", new SimplePhysicsParticle {
				Frames = new int[] { 0 }, Duration = 2f, DurationRand = .5f,
				DX = PixGame.PixelScale * 2, DY = PixGame.PixelScale * -5,
				VelocityRand = PixGame.PixelScale * 5, Gravity = 0,
				Fade = true });

			// The button name "Continue" is the one Update polls while InCredits is set. It starts
			// hidden and only ShowCredits shows it.
			skipCreditsButton = new DialogButton("Continue", "Skip Credits");
			skipCreditsButton.Visible = false;
			mainDock.Children.Insert(0, skipCreditsButton);
			
			// Hidden at creation; nothing in this class makes it visible. The two buttons are
			// registered under the names "Up" and "Down" with multi-touch turned off.
			this.KiteArrows = new VerticalStack();
			this.KiteArrows.HorizontalAlignment = EHorizontalAlignment.Left;
			this.KiteArrows.VerticalAlignment = EVerticalAlignment.Center;
			this.KiteArrows.Visible = false;
			mainDock.Children.Insert(0, this.KiteArrows);
			this.KiteArrows.Children.Add(new AdventureLib.ScalableTouchButton("Up", "ArrowUp") { AllowMultiTouch = false });
			this.KiteArrows.Children.Add(new AdventureLib.ScalableTouchButton("Down", "ArrowDown") { AllowMultiTouch = false });
		}

		/// <summary>
		/// Enters credits mode. The camera follows and centers on the seagull, and a Credits object
		/// joins the scene. Setting InCredits lets Update react to the skip button. A layout update
		/// is requested so the newly visible button gets placed.
		/// </summary>
		public void ShowCredits()
		{
			skipCreditsButton.Visible = true;
			AdventureGameState.Instance.CameraFocusEntity = Seagull.Instance;
			AdventureGameState.Instance.CenterCameraOnEntity = true;
			scene.AddObject(new Credits());
			InCredits = true;
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}
		
		public override void Start()
		{
			// Flags are reloaded on every start, so everything below reflects the latest save
			// rather than values kept from a previous run.
			base.Start();
			
			InCredits = false;
			skipCreditsButton.Visible = false;

			PixSaveState.Load();
			if (PixSaveState.HasKey("BeatGame")) {
				// The game stays paused until the popup's Continue action calls ResumeGame. The
				// two store types in the first branch get only Continue; other builds also get a
				// More Games button.
				PixGame.Instance.PauseGame();
				if (AppStore.StoreType == EAppStore.iOS || AppStore.StoreType == EAppStore.Android) {
					ShowPopup ("Thanks for playing!\n\n" +
						"Feel free to wander around and\nplay the arcade mini-games.\n\n" +
						"You can start over from the menu.",
						new DialogInput {
							Text = "Continue",
							ButtonName = "Continue",
							Action = PixGame.Instance.ResumeGame,
							CloseOnInput = true
						}
					);
				}
				else {
					ShowPopup ("Thanks for playing!\n\n" +
						"Feel free to wander around and\nplay the arcade mini-games.\n\n" +
						"You can start over from the menu.",
						new DialogInput { 
							Text = "Continue",
							ButtonName = "Continue",
							Action = PixGame.Instance.ResumeGame, 
							CloseOnInput = true
						}, new DialogInput { 
							Text = "More Games",
							ButtonName = "MoreGames",
							Action = delegate () { 
								// Opening the pause menu first puts the more-games screen on top
								// of it.
								AdventureGame.Instance.ShowPauseMenu ();
								AdventureGame.Instance.ShowMoreGames ();
							}, 
							CloseOnInput = true
						}
					);
				}
			}
			
			// Created now but added to BeachFront only after CreateRooms, because GetRoom needs
			// the rooms to exist.
			var seagull = new Seagull();
			
			base.Player = new VacationPlayer();
			scene.AddObject(Player);

			// Create rooms
			CreateRooms();
			
			GetRoom("BeachFront").AddObject(seagull);
			
			if (!PixSaveState.HasKey("Intro"))
			{
				// First run: the player starts frozen on MainStreet2, 65 scaled pixels in, while
				// the save notice pauses the game.
				SetRoom(GetRoom("MainStreet2"));
				Player.Room = CurrentRoom;
				Player.X = CurrentRoom.StartX + PixGame.PixelScale * 65;
				Player.Y = CurrentRoom.FloorMid - Player.Height;
				Player.Freeze();
				PixGame.Instance.PauseGame();
				ShowPopup("Note: Your progress is auto-saved\nafter puzzles are solved.",
								new DialogInput { 
									Text = "Continue",
									ButtonName = "ContinueOrBack",
									Action = PixGame.Instance.ResumeGame, 
									CloseOnInput = true
						});
			}
			else
			{
				if (PixSaveState.HasKey("ActTwo"))
				{
					// With HungPainting set, the owner goes through the Gallery room's AddObject
					// with a floor level. Otherwise the owner joins the scene directly with a Y
					// computed by hand.
					var galleryOwner = new ArtGalleryOwner();
					if (PixSaveState.HasKey("HungPainting"))
					{
						galleryOwner.Room = GetRoom("Gallery");

						galleryOwner.X = galleryOwner.Room.EndX - PixGame.PixelScale * 15;
						galleryOwner.Room.AddObject(galleryOwner, galleryOwner.Room.FloorMid);
					}
					else
					{
						galleryOwner.Room = GetRoom("Beach");
						galleryOwner.X = galleryOwner.Room.EndX - PixGame.PixelScale * 15;
						galleryOwner.Y = galleryOwner.Room.FloorMid - galleryOwner.Height;
						scene.AddObject(galleryOwner);
					}
				}
				
				// The ice-cream brother and the truck appear only during act three before the game
				// is beaten. In every other case the ordinary brother stands 25 scaled pixels into
				// BeachFront.
				if (PixSaveState.HasKey("ActThree") && !PixSaveState.HasKey("BeatGame")) {
					var iceCreamBrother = new BrotherIceCream();
					if (!PixSaveState.HasKey("BrotherDroppedIceCream"))
					{
						iceCreamBrother.Room = GetRoom("BeachFront");
						iceCreamBrother.X = iceCreamBrother.Room.EndX;
						iceCreamBrother.Y = iceCreamBrother.Room.FloorMid - iceCreamBrother.Height;
						scene.AddObject(iceCreamBrother);
					}
					else
					{
						iceCreamBrother.Room = GetRoom("Beach");
						iceCreamBrother.X = iceCreamBrother.Room.EndX - PixGame.PixelScale * 20;
						iceCreamBrother.Y = iceCreamBrother.Room.FloorMid - iceCreamBrother.Height;
						scene.AddObject(iceCreamBrother);
						// The animation depends on whether the brother got his ice cream back
						// after dropping it.
						if (!PixSaveState.HasKey("BrotherHasIceCream"))
							iceCreamBrother.Animation.PlaySequence("Cry");
						else
							iceCreamBrother.Animation.PlaySequence("EatIceCream");
					}
				}
				else
				{
					// Ordinary brother
					var brother = new Brother();
					brother.Room = GetRoom("BeachFront");
					brother.X = brother.Room.StartX + PixGame.PixelScale * 25;
					brother.Y = brother.Room.FloorMid - brother.Height;
					scene.AddObject(brother);
				}

				if (PixSaveState.HasKey("ActThree") && !PixSaveState.HasKey("BeatGame")) {	
					var truck = new IceCreamTruck();
					truck.Room = GetRoom("BeachFront");
					truck.LeftStopX = truck.Room.StartX + PixGame.PixelScale * 77;
					// Positions are world X values. The truck's right stop is measured from
					// MainStreet2, so its route spans several rooms.
					truck.RightStopX = GetRoom("MainStreet2").StartX + PixGame.PixelScale * 15;
					if (!PixSaveState.HasKey("BrotherDroppedIceCream"))
					{
						// Before the drop, the truck drives in from the right stop to the left
						// stop. Afterwards it starts half its width short of the right stop and
						// heads back there.
						truck.X = truck.RightStopX;
						truck.GoToX(truck.LeftStopX);
					}
					else
					{
						truck.X = truck.RightStopX - truck.Width / 2;
						truck.GoToX(truck.RightStopX);
					}

					truck.Room.AddObject(truck, truck.Room.FloorBack);
				}
				
				// Once act one is reached, the player spawns 85 scaled pixels in: in the Arcade
				// after beating the game, otherwise on the Beach.
				if (PixSaveState.HasKey("ActOne"))
				{
					if (PixSaveState.HasKey("BeatGame")) 
						SetRoom(GetRoom("Arcade"));
					else 
						SetRoom(GetRoom("Beach"));
					Player.Room = CurrentRoom;
					Player.X = CurrentRoom.StartX + PixGame.PixelScale * 85;
					Player.Y = CurrentRoom.FloorMid - Player.Height;

					if (!PixSaveState.HasKey("FixedChess"))
					{
						Player.Freeze();
						// Empty text held for 5 seconds acts as a pause. The player then unfreezes
						// and remarks on the noise, but only while FixedChess is unset.
						Player.SayText("", 5f, delegate {
							Player.Unfreeze();
							Player.SayText("<sigh>\nWhat's that ruckus?");
						});
					}
				}
				else
				{
					if (!PixSaveState.HasKey("Intro2"))
					{
						SetRoom(GetRoom("MainStreet2"));
						Player.Room = CurrentRoom;
						Player.X = CurrentRoom.StartX + PixGame.PixelScale * 30;
						Player.Y = CurrentRoom.FloorMid - Player.Height;
						Player.Freeze();
						// Each line's callback starts the next, so the player stays frozen for 4 +
						// 3 + 2 = 9 seconds.
						Player.SayText("Everyone took off to\ndo their own thing.", 4f, delegate {
							Player.SayText("Maybe I'll find a\ngood spot by the beach.", 3f, delegate {
								Player.SayText("And something to read.", 2f, delegate {
									Player.Unfreeze();
								});
							});
						});
						// Saved right away so this monologue plays only once. Later starts take
						// the BeachFront branch instead.
						PixSaveState.SetBool("Intro2", true);
						PixSaveState.Save();
					}
					else
					{
						SetRoom(GetRoom("BeachFront"));
						Player.Room = CurrentRoom;
						Player.X = CurrentRoom.StartX + PixGame.PixelScale * 55;
						Player.Y = CurrentRoom.FloorMid - Player.Height;
					}
				}
			}

			// The clerk is absent only during act three before the game is beaten. Without him the
			// hotel door and room door No. 3 let the player pass.
			if (!PixSaveState.HasKey("ActThree") || PixSaveState.HasKey("BeatGame")) {
				// Create Hotel Clerk
				var clerk = new HotelClerk();
				clerk.Room = GetRoom("HotelLobby");
				clerk.X = clerk.Room.StartX + PixGame.PixelScale * 40;
				clerk.Y = clerk.Room.FloorMid - clerk.Height;
				PixGame.Instance.AddObject(clerk);
			}

			// Add clouds
			float minX = GetRoom("Ocean").StartX - Room.RoomWidth;
			float maxX = GetRoom("MainStreetEnd").EndX + Room.RoomWidth;
			float x = minX;
			// Starts at .99 and grows by .001 per cloud, so each cloud gets its own depth.
			float depth = .99f;
			while (x < maxX)
			{
				var cloud = new Cloud();
				cloud.Depth = depth;
				cloud.X = x;
				cloud.MinX = minX;
				cloud.MaxX = maxX;
				cloud.Y = (-60 - PixGameBase.Random.Next(40)) * PixGame.PixelScale;
				cloud.DX = 2f + PixGameBase.Random.Next() * 2.5f * PixGame.PixelScale;
				cloud.Width *= 1 + PixGameBase.Random.Next() * .5f;
				cloud.Height *= 1 + PixGameBase.Random.Next() * .5f;
				scene.AddObject(cloud);
				x += AdventureLib.Room.RoomWidth * (.5f + PixGameBase.Random.Next() * .5f);
				depth += .001f;
			}
			
			// Attached after the scene is populated so notes are emitted into the current scene.
			NoteParticleSystem.SetScene(scene);
			
			// The camera snaps to the player without centering, and the scene then fades in over 2
			// seconds.
			CameraFocusEntity = Player;
			CenterCameraOnEntity = false;
			MoveCameraInstantly = true;
			UpdateCamera();
			AdventureGameState.Instance.FadeIn(2f);
		}
		
		/// <summary>
		/// Clearing the notes prevents leftover particles from a previous session from appearing
		/// after the next Start. Saving here persists the flags whenever the state is left.
		/// </summary>
		public override void Stop()
		{
			base.Stop();
			NoteParticleSystem.Clear();
			PixSaveState.Save();
		}
		
		private void CreateRooms()
		{
			// Each street room is followed by a "-2" partner built with the same first number and
			// 1 as the second number. The numbered, hotel and interior rooms are linked to them
			// below.
			AddRoom("Ocean", new Ocean("MainStreet", 0, 0));
			AddRoom("Ocean-2", new MainStreetRoom("MainStreet", 0, 1, "Ocean-2"));
			AddRoom("Pier", new Pier("MainStreet", 1, 0));
			AddRoom("Pier-2", new Pier_2("MainStreet", 1, 1));
			// The dad, bobber and fishing line exist only before ActOne. The line ties the dad to
			// the bobber and has a maximum length of 100 scaled pixels.
			if (!PixSaveState.HasKey("ActOne")) {
				var dad = new Dad() {
					X = GetRoom("Pier-2").StartX + PixGame.PixelScale * 60,
				};
				GetRoom("Pier-2").AddObject(dad, GetRoom("Pier-2").FloorMid);

				var bobber = new FishingBobber() {
					X = GetRoom("Pier").StartX + PixGame.PixelScale * 60,
					FloorLevel = GetRoom("Pier").FloorMid,
				};
				GetRoom("Pier").AddObject(bobber, GetRoom("Pier").FloorMid);

				var fishingLine = new FishingLine(dad, bobber) {
					MaxDist = PixGame.PixelScale * 100
				};
				GetRoom("Pier").AddObject(fishingLine);
			}
			AddRoom("Beach", new Beach("MainStreet", 2, 0));
			AddRoom("Beach-2", new Beach_2("MainStreet", 2, 1));
			AddRoom("BeachFront", new BeachFront("MainStreet", 3, 0));
			AddRoom("BeachFront-2", new BeachFront_2("MainStreet", 3, 1));
			
			// Add stairs
			var beachFront = GetRoom("BeachFront");
			var stairUp = new AdventureLib.Door("StairsUp") { ActionString = "Climb Stairs" };
			var stairDown = new AdventureLib.Door("StairsDown") { ActionString = "Descend Stairs" };
			// Stair doors pair BeachFront with BeachFront-2. Each side gets its own door and
			// offset, and the pair uses the "Ladder" transition.
			AddDoor(beachFront, stairUp, PixGame.PixelScale * 41, PixGame.PixelScale * -3, GetRoom("BeachFront-2"),
					stairDown, PixGame.PixelScale * 32, 0, "Ladder");
			
			// Add arcade
			AddRoom("Arcade", new Arcade("Arcade", 0, 0));
			var arcadeDoor = new AdventureLib.Door("DoorArcade");
			var arcadeInteriorDoor = new DoorstopDoor("InteriorDoorArcade");
			AddDoorToInterior(GetRoom("BeachFront"), arcadeDoor, PixGame.PixelScale * 20, PixGame.PixelScale * -3, GetRoom(("Arcade")), arcadeInteriorDoor);
			
			AddRoom("MainStreet0", new MainStreet0("MainStreet", 4, 0));
			AddRoom("MainStreet0-2", new MainStreet0_2("MainStreet", 4, 1));
			
			AddRoom("Cafe", new Cafe("Cafe", 0, 0));
			AddDoorToInteriorRight(GetRoom("MainStreet0"), new AdventureLib.Door("Door"), PixGame.PixelScale * 62, PixGame.PixelScale * -2,
						GetRoom("Cafe"), new AdventureLib.Door("InteriorDoor"));
			
			AddRoom("MainStreet1", new MainStreet1("MainStreet", 5, 0));
			AddRoom("MainStreet1-2", new MainStreet1_2("MainStreet", 5, 1));
			var artDoor = new AdventureLib.Door();
			AddRoom("Gallery", new Gallery("Gallery", 0, 0));
			AddDoorToInteriorRight(GetRoom("MainStreet1"), artDoor, PixGame.PixelScale * 16, 0,
						GetRoom("Gallery"), new AdventureLib.Door("InteriorDoor"));
			// Before act two the gallery door only shows its sign. Returning false matches the
			// refusal branches of the other open actions in this method.
			if (!PixSaveState.HasKey("ActTwo"))
			{
				artDoor.ActionString = "Read Sign";
				artDoor.OpenAction = (entity) => { 
					if (entity is AdventurePlayer) {
						AdventureGameState.Instance.Player.SayText("\"Abstract Art Exhibition\nOpen Later Today\"");
					}
					return false;
				};
			}

			AddRoom("Bookshop", new Bookshop("Bookshop", 0, 0));
			// The bookshop door's open action returns whatever ShowUpsell returns for the entity
			// trying to enter.
			AddDoorToInterior(GetRoom("MainStreet1"), new AdventureLib.Door() {OpenAction = entity => AdventureGameState.Instance.ShowUpsell(entity, "Uh oh, you can't go into the Bookstore")}, PixGame.PixelScale * 85, 0,
						GetRoom("Bookshop"), new DoorstopDoor("InteriorDoor"));

			AddRoom("MainStreet2", new MainStreet2("MainStreet", 6, 0));
			AddRoom("MainStreet2-2", new MainStreet2_2("MainStreet", 6, 1));
			AddRoom("MainStreet2-3", new MainStreet2_3("MainStreet", 6, 2));

			AddRoom("MainStreetEnd", new MainStreetEnd("MainStreet", 7, 0));
			AddRoom("MainStreetEnd-2", new MainStreetEnd_2("MainStreet", 7, 1));

			AddRoom("HotelLobby", new HotelLobby("Hotel", 0, 0));
			HotelDoor = new DoorstopDoor("InteriorDoorHotel") {
				OpenAction = (entity) => {
					// Only the player is stopped, and only while carrying a BeachTowel in the same
					// room as an existing clerk. Every other case returns true.
					if (entity is AdventurePlayer &&
					    AdventureGameState.Instance.Player.Item != null && HotelClerk.Instance != null &&
					    AdventureGameState.Instance.Player.Room == HotelClerk.Instance.Room &&
					    AdventureGameState.Instance.Player.Item is BeachTowel) {
						HotelClerk.Instance.SayText("Please do not remove\ntowels from the hotel!", 3f);
						return false;
					}
					return true;
				}
			};
			AddDoorToInterior(GetRoom("MainStreet2"), new AdventureLib.Door("DoorHotel"), PixGame.PixelScale * 40, 0,
						GetRoom("HotelLobby"), HotelDoor);
			// After the intro the lobby door is propped open with a Doorstop.
			if (PixSaveState.HasKey("Intro"))
			{
				HotelDoor.PropOpen(new Doorstop());
			}

			AddRoom("LostAndFound", new LostAndFound("HotelRooms", 0, 0));
			AddDoorToFlipside(GetRoom("HotelLobby"), new AdventureLib.Door(), PixGame.PixelScale * 111, 0,
						GetRoom("LostAndFound"), new AdventureLib.Door(), "OpenDoor");

			AddRoom("HotelHallway1", new HotelHallway("Hotel", 0, 1));
			AddRoom("HotelHallway2", new HotelHallway("Hotel", 0, 2));
			AddRoom("HotelRooms1", new HotelRooms1("HotelRooms", 0, 1));
			// This field is reassigned for door No. 3 further down, so after CreateRooms it holds
			// that door.
			hotelRoomDoor = new NumberedDoor("DoorNo1");
			AddDoorToFlipside(GetRoom("HotelHallway1"), hotelRoomDoor, PixGame.PixelScale * 8, 0,
					  GetRoom("HotelRooms1"), new AdventureLib.Door { ForceStartMoveX = GetRoom("HotelRooms1").StartX + PixGame.PixelScale * 48},
					  "OpenDoor");
			// The connecting door No. 2 stays locked until the ActThree flag is saved.
			AdventureLib.Door connectingDoor = new NumberedDoor("DoorNo2") {
				Locked = !PixSaveState.HasKey("ActThree"),
			};
			AddDoorToFlipside(GetRoom("HotelHallway1"), connectingDoor, PixGame.PixelScale * 111, 0,
					  GetRoom("HotelRooms1"), new AdventureLib.Door { ForceEndMoveX = GetRoom("HotelRooms1").StartX + PixGame.PixelScale * 29},
					  "OpenDoor");

			AddRoom("HotelRooms2", new HotelRooms2("HotelRooms", 0, 2));
			hotelRoomDoor = new NumberedDoor("DoorNo3") { Locked = true };
			AddDoorToFlipside(GetRoom("HotelHallway2"), hotelRoomDoor, PixGame.PixelScale * 8, 0,
					  GetRoom("HotelRooms2"), new AdventureLib.Door {
						OpenAction = (entity) => {
							// The exit from room No. 3 is refused to the player only while a clerk
							// exists and CheckSafety returns false.
							if (entity is AdventurePlayer && HotelClerk.Instance != null && !HotelClerk.Instance.CheckSafety()) {
								AdventureGameState.Instance.Player.SayText("Too late.\nThe clerk will see me\ncome out this door!", 3f);
								return false;
							} else
								return true;
						}
					  },
					  "Ladder");
			// The linen closet door starts locked and names its save-state entry and required key.
			AddDoorToFlipside(GetRoom("HotelHallway2"), new LockableDoor { Locked = true, SaveStateName = "LinenClosetDoor", Key = "Key" }, PixGame.PixelScale * 111, 0,
					  GetRoom("HotelRooms2"), new AdventureLib.Door { ForceEndMoveX = GetRoom("HotelRooms2").StartX + PixGame.PixelScale * 36},
					  "OpenDoor");

			// Hotel Stairs
			var hotelStairsUp = new AdventureLib.Door("StairsUp") { ActionString = "Climb Stairs" };
			var hotelStairsDown = new AdventureLib.Door("StairsDown") { ActionString = "Descend Stairs" };
			AddDoor(GetRoom("HotelLobby"), hotelStairsUp, PixGame.PixelScale * 65, 0, GetRoom("HotelHallway1"),
				hotelStairsDown, PixGame.PixelScale * 52, 0, "Ladder");

			var stairsUp2 = new AdventureLib.Door("StairsUp") { ActionString = "Climb Stairs" };
			var stairsDown2 = new AdventureLib.Door("StairsDown") { ActionString = "Descend Stairs" };
			AddDoor(GetRoom("HotelHallway1"), stairsUp2, PixGame.PixelScale * 65, 0, GetRoom("HotelHallway2"),
				stairsDown2, PixGame.PixelScale * 52, 0, "Ladder");

			// Windows to hotel rooms
			AddDoor(GetRoom("MainStreet2-2"), new OutsideWindow(), PixGame.PixelScale * 15, PixGame.PixelScale * -3,
					GetRoom("HotelRooms1"), new SideWindow("WindowSideRight") { ForceStartMoveX = GetRoom("HotelRooms1").StartX + PixGame.PixelScale * 48},
					Room.RoomWidth - PixGame.PixelScale * 7, -PixGame.PixelScale * 5, "Ladder");
			AddDoorToInterior(GetRoom("MainStreet2-2"), new AdventureLib.Door(), PixGame.PixelScale * 35, 0,
						GetRoom("HotelHallway1"), new AdventureLib.Door("InteriorDoor"));
			
			AddDoor(GetRoom("MainStreet2-3"), new OutsideWindow(), PixGame.PixelScale * 15, PixGame.PixelScale * -3,
					GetRoom("HotelRooms2"), new SideWindow("WindowSideRight") { ForceStartMoveX = GetRoom("HotelRooms2").StartX + PixGame.PixelScale * 38},
					Room.RoomWidth - PixGame.PixelScale * 7, -PixGame.PixelScale * 5, "Ladder");
			AddDoorToInterior(GetRoom("MainStreet2-3"), new AdventureLib.Door(), PixGame.PixelScale * 35, 0,
						GetRoom("HotelHallway2"), new AdventureLib.Door("InteriorDoor"));

			// Leaderboard setup runs only when a leaderboard interface exists, and it runs again
			// on every Start.
			if (AppStore.LeaderboardInterface != null) {
				AppStore.LeaderboardInterface.Initialize();
			}
		}
		
		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			NoteParticleSystem.Update(secondsElapsed);
			// While credits run, the "Continue" button switches back to InGame, which makes Start
			// reset InCredits and hide the button. Pressed input is then cleared so the same click
			// is not handled again.
			if (InCredits)
			{
				if (PixGameBase.InputManager.WasClicked("Continue")) {
					PixGame.Instance.SetGameState("InGame");
					PixGameBase.InputManager.ClearPressed();
				}
			}
		}
		
		public override void DrawImages()
		{
			// Notes are drawn after the base images, so they appear on top of them.
			base.DrawImages ();
			NoteParticleSystem.Draw();
		}
	}
}
