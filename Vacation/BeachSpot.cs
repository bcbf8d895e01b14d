/*
 * Runs the beach spot where the player sits down to read, and that step moves the story from act
 * to act. ItemInteract places the towel, umbrella and book by setting both a field and a save key,
 * and the constructor reads those fields back from the same keys. Draw renders whichever props are
 * set. Interact checks the act keys from ActThree down to ActOne and then the setup props. Each
 * successful branch calls StartReading to swap the player for a GirlReading, then chains timed
 * speech callbacks that set the next act key and either fade back into the InGame state or end
 * with the seagull and the credits.
 */
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Vacation
{	
	public class BeachSpot : InteractableEntity
	{
		/// <summary>
		/// Each have flag mirrors a save key (TowelInPlace, UmbrellaInPlace, BookInPlace) and
		/// decides whether Draw renders the matching image.
		/// </summary>
		private bool haveBeachTowel;
		private PixImage towelImage;
		
		private bool haveUmbrella;
		private PixImage umbrellaImage;
		private PixImage umbrellaShadow;
		
		private bool haveBook;
		private PixImage bookImage;
	
		/// <summary>
		/// Assigned only by StartReading, and the speech callbacks in Interact use it, so every
		/// branch that uses it calls StartReading first.
		/// </summary>
		private GirlReading girlReading;
	
		public override string ActionString
		{
			get
			{
				// The prompt depends only on the held item; it does not look at the act keys or at
				// which props are placed.
				if(AdventureGameState.Instance.Player.Item is SciFiBook)
				{
					return "Sit down and read your book";
				}
				else
				{
					return "Sit down and relax...";
				}
			}
		}
	
		
		public BeachSpot ()
		{
			// One white pixel with a source rectangle of 20 by 3 game pixels gives the spot its
			// size, and Draw and StartReading anchor everything to its BoundingBox.
			Image = PixGame.Instance.SingleWhitePixelImage;
			
			SrcRectangle = new Rectangle(0, 0, PixGame.PixelScale * 20, PixGame.PixelScale * 3);
			
			CollisionPriority = 0.2f;
			
			towelImage = PixGame.Instance.GetImage("BeachTowel");
			
			umbrellaImage = PixGame.Instance.GetImage("Umbrella");
			umbrellaShadow = PixGame.Instance.GetImage("UmbrellaShadow");
			
			bookImage = PixGame.Instance.GetImage("SciFiBook");
			
			// Props are read from the save once, at construction, so they reappear after a reload;
			// later changes go through ItemInteract.
			haveBeachTowel = PixSaveState.HasKey("TowelInPlace");
			haveUmbrella = PixSaveState.HasKey("UmbrellaInPlace");
			haveBook = PixSaveState.HasKey("BookInPlace");
		}
		
		
		public override void Interact (RoomObject entity)
		{
			if(entity is AdventurePlayer)
			{
				// The act keys are tested latest first because setting a later act key leaves the
				// earlier ones set, so ActOne would otherwise match in every act.
				if(PixSaveState.HasKey("ActThree"))
				{
					if(!PixSaveState.HasKey("BrotherHasIceCream"))
					{
						AdventureGameState.Instance.Player.SayText("Not with my brother\ncrying like that!");
					}
					else if(!PixSaveState.HasKey("IceCreamTruckSpeakerSilenced"))
					{
						AdventureGameState.Instance.Player.SayText("That ice cream truck song...\nMust. Make. It. Stop!");
					}
					else
					{
						StartReading();
					
						// BeatGame is set as soon as reading starts, before the chain of speech
						// callbacks with durations 3, 4 and 6 plays out.
						PixSaveState.SetBool("BeatGame", true);
						
						girlReading.SayText("Finally!!!", 3, () => {
							girlReading.Animation.PlaySequence("Slump");
							girlReading.SayText("I'm exhausted\nnow...", 4, () => {
								girlReading.SayText("zzz...", 6, () => {
									// A seagull past the right edge of the view is pulled back to
									// that edge, then flies to the screen centre, and its
									// ArriveAction opens the credits.
									if(Seagull.Instance.X > PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth)
									{
										Seagull.Instance.X = PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth;
									}
									
									Seagull.Instance.FlyTo(new Vector2(PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth/2, PixGame.Instance.CameraY + PixGame.Instance.ScreenHeight/2));
									
									Seagull.Instance.ArriveAction = () => {
										InGame.Instance.ShowCredits();
									};
								});
							});
						});
					}
				}
				else if(PixSaveState.HasKey("ActTwo"))
				{
					if(PixSaveState.HasKey("HungPainting"))
					{
						StartReading();
					
						// Before ActThree is set, every cabinet in the Arcade room has its game
						// state cast to HiScoreGameState and EnsureDeiterHiScore called on it.
						foreach(var c in (AdventureGameState.Instance.GetRoom("Arcade") as Arcade).ArcadeCabinets)
						{
							(c.GameState as HiScoreGameState).EnsureDeiterHiScore();
						}
					
						PixSaveState.SetBool("ActThree", true);
						
						girlReading.SayText("Ahhh, some peace\nand quiet!", 3, () => {
							AdventureGameState.Instance.FadeOut(4.0f);
							// An empty speech line works as a timer of length 7, which holds the
							// game here while the 4-second fade runs before the switch to InGame.
							girlReading.SayText("", 7, () => {
								PixGame.Instance.SetGameState("InGame");
							});
						});
					}
					else
					{
						AdventureGameState.Instance.Player.SayText("I can't read with\nthat lady yapping\non the phone!");
					}
				}
				else if(PixSaveState.HasKey("ActOne"))
				{
					if(PixSaveState.HasKey("FixedChess"))
					{
						StartReading();
						
						PixSaveState.SetBool("ActTwo", true);
						
						girlReading.SayText("Let's give this\nanother try!", 3, () => {
							AdventureGameState.Instance.FadeOut(4.0f);
							girlReading.SayText("", 7, () => {
								PixGame.Instance.SetGameState("InGame");
							});
						});
					}
					else
					{
						AdventureGameState.Instance.Player.SayText("Not with that racket\ngoing on over there!");
					}
				}
				else if(!haveBeachTowel)
				{
					AdventureGameState.Instance.Player.SayText("I don't want to sit\nright on the sand.");
				}
				else if(!haveUmbrella)
				{
					AdventureGameState.Instance.Player.SayText("It's too hot.\nI need some shade.");
				}
				else if(!(AdventureGameState.Instance.Player.Item is SciFiBook) && !haveBook)
				{
					AdventureGameState.Instance.Player.SayText("I need something\nto read.");
				}
				else
				{		
					// Starting act one marks the book as placed and fixes BaitSeller's radio at
					// once, but ActOne itself is set only in the second callback.
					StartReading();
				
					PixSaveState.SetBool("BookInPlace", true);
					BaitSeller.Instance.FixRadio();
					
					girlReading.SayText("Time to read!", 3, () => {
						girlReading.SayText("Some relaxing music.\nNice!", 5, () => {
							PixSaveState.SetBool("ActOne", true);
							AdventureGameState.Instance.FadeOut(4.0f);
							girlReading.SayText("", 7, () => {
								PixGame.Instance.SetGameState("InGame");
							});
						});
					});
				}
			}
		}
		
		/// <summary>
		/// Freezes and hides the player and spawns a new GirlReading 5 game pixels in from the
		/// spot's X, with its bottom one game pixel above the spot's bottom edge.
		/// </summary>
		private void StartReading()
		{
			AdventureGameState.Instance.Player.Freeze();
			AdventureGameState.Instance.Player.Visible = false;
			
			girlReading = new GirlReading();
			
			girlReading.X = X + PixGame.PixelScale * 5;
			girlReading.Y = BoundingBox.Bottom - girlReading.Height - PixGame.PixelScale;
			
			girlReading.TextBubble.Text.Depth -= 0.01f;
			
			Room.AddObject(girlReading);
		}
		
		
		
		/// <summary>
		/// Only the three setup props are accepted, so the null that GetItemInteractText returns
		/// for other items is never reached through this path.
		/// </summary>
		public override bool CanItemInteract (InventoryItem item)
		{
			return item is BeachTowel || item is UmbrellaItem || item is SciFiBook;
		}
		
		public override string GetItemInteractText (InventoryItem item)
		{
			if(item is BeachTowel)
			{
				return "Lay out beach towel";
			}
			else if(item is UmbrellaItem)
			{
				return "Set up Umbrella";
			}
			else if(item is SciFiBook)
			{
				return "Set down Book";
			}
			
			
			return null;
		}
		
		public override void ItemInteract (InventoryItem item)
		{
			// Each accepted prop leaves the player's hand, plays its sound, sets its field and
			// save key, and saves right away.
			if(item is BeachTowel)
			{
				AdventureGameState.Instance.Player.Item = null;
				PixGame.Instance.PlaySound(item.Sound);
				
				haveBeachTowel = true;
				
				PixSaveState.SetBool("TowelInPlace", true);
				// Placing the towel also changes the MainStreet2 room through SwapGirlForGum.
				PixSaveState.Save();
				
				(AdventureGameState.Instance.GetRoom("MainStreet2") as MainStreet2).SwapGirlForGum();
			}
			if(item is UmbrellaItem)
			{
				AdventureGameState.Instance.Player.Item = null;
				PixGame.Instance.PlaySound(item.Sound);
				
				PixSaveState.SetBool("UmbrellaInPlace", true);
				PixSaveState.Save();
				
				haveUmbrella = true;
			}
			if(item is SciFiBook)
			{
				AdventureGameState.Instance.Player.SayText("I'll just leave\nthis here.");
				AdventureGameState.Instance.Player.Item = null;
				PixGame.Instance.PlaySound(item.Sound);
				
				PixSaveState.SetBool("BookInPlace", true);
				PixSaveState.Save();
				
				haveBook = true;
			}
		}
		
		
		public override void Draw ()
		{
			// Each prop is placed at a fixed offset above BoundingBox.Bottom and has its own
			// depth: 0.8 towel, 0.75 shadow, 0.7 book and 0.4 canopy. The shadow sits on the
			// bottom edge, while the canopy and the book are raised one game pixel.
			if(haveBeachTowel)
			{
				Scene.DrawImage(towelImage, X + PixGame.PixelScale * 4, BoundingBox.Bottom - towelImage.Height, 0.8f);
			}
			if(haveUmbrella)
			{
				Scene.DrawImage(umbrellaShadow, X, BoundingBox.Bottom - umbrellaShadow.Height, 0.75f);
				Scene.DrawImage(umbrellaImage, X, BoundingBox.Bottom - umbrellaImage.Height - PixGame.PixelScale, 0.4f);
			}
			if(haveBook)
			{
				Scene.DrawImage(bookImage, X + PixGame.PixelScale * 8, BoundingBox.Bottom - bookImage.Height - PixGame.PixelScale, 0.7f);
			}
		}
	}
}
