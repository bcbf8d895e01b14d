/*
 * The ice cream kid who brags about his arcade high scores. CheckHiScores runs on every Update and
 * looks at the top score of each Arcade cabinet. Once any of them belongs to the player, talking
 * to him starts the cutscene in which a RunningKid flees and an ArcadeKid appears in the Arcade.
 * Until then, the first talk plays a scripted taunt, and later talks give a short line.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class IceCreamKid : MovingActor
	{
		public static IceCreamKid Instance
		{
			get;
			private set;
		}
		
		RandomBucket<string> speechBucket;
		float speechSeconds;
		
		bool haveHiScores;
		
		string gameName;
		
		/// <summary>
		/// Checked against a flag that CheckHiScores keeps up to date while he sits there.
		/// </summary>
		public override string ActionString
		{
			get
			{
				// True while he still holds every top score.
				return haveHiScores ? "Talk to Dieter Jr." : "Brag about Hi Score";
			}
		}
		
		public IceCreamKid()
		{
			Instance = this;
			Animation = new PixAnimation(PixGame.Instance.GetImage("IceCreamKid"), PixGame.PixelScale*7, PixGame.PixelScale*12);
			Animation.AddSequence("EatIceCream", new int[] {0, 1, 1, 0, 0, 0, 1}, 1.0f, true);
			Animation.PlaySequence("EatIceCream");
			
			Depth = 0.65f;
			Name = "Dieter Jr.";
			
			speechBucket = new RandomBucket<string>();
			speechBucket.Add("Yum! I love Ice Cream\nalmost as much as\nvideo games!");
			speechBucket.Add("<Slurp>");
			speechBucket.Add("I deserve two Ice Creams\nbecause I've got all\nthe game Hi Scores!");
		}
		
		public override void AddedToGame()
		{
			base.AddedToGame();
			CheckHiScores();
		}
		
		void CheckHiScores()
		{
			haveHiScores = true;
			// Assumes the "Arcade" room is an Arcade and that each cabinet's GameState is a
			// HiScoreGameState with at least one score.
			foreach(ArcadeCabinet ac in (AdventureGameState.Instance.GetRoom("Arcade") as Arcade).ArcadeCabinets)
			{
				// Stops at the first cabinet whose top score is the player's, and keeps that
				// cabinet's name for the cutscene line.
				if((ac.GameState as HiScoreGameState).HiScores[0].IsPlayerScore)
				{
					haveHiScores = false;
					gameName = ac.Name;
					break;
				}
			}
		}
		
		public override void Interact(RoomObject entity)
		{
			if(entity is AdventurePlayer)
			{
				if(haveHiScores) // talking to ice cream kid
				{
					if(PixSaveState.HasKey("TalkedAboutIceCream"))
					{
						SayText("");
						AdventureGameState.Instance.Player.SayText("I don't think he's\ngoing to give me\nan Ice Cream Cone.");
					}
					else
					{
						SayText("");
						// The key is saved before the exchange starts, so any later talk gets the
						// short reply.
						PixSaveState.SetBool("TalkedAboutIceCream", true);
						AdventureGameState.Instance.Player.Freeze();
						// Each SayText callback starts the next line after the given seconds, so
						// the exchange plays in order. The player is unfrozen only at the end.
						AdventureGameState.Instance.Player.GoToX(X-5*PixGame.PixelScale, ()=>
							{
								AdventureGameState.Instance.Player.Animation.PlaySequence("WalkRight");
								AdventureGameState.Instance.Player.SayText("Enjoying that\nIce Cream?", 3.0f, ()=>
									{
										this.SayText("You don't have\nan Ice Cream.", 3.0f, ()=>
											{
												AdventureGameState.Instance.Player.SayText("Nope.", 2.0f, ()=>
													{
														this.SayText("I have *two*\nIce Creams.", 3.0f, ()=>
															{
																AdventureGameState.Instance.Player.SayText("Yep.", 2.0f, ()=>
																	{
																		this.SayText("HaHaHaHaHa!", 2.0f, ()=>
																			{
																				AdventureGameState.Instance.Player.SayText("Now that's just\nmean...", 3.0f);
																				AdventureGameState.Instance.Player.Unfreeze();
																				// Delays his next random line by 7 seconds after the
																				// exchange.
																				speechSeconds = 7.0f;
																			});
																	});
															});
													});
											});
									});
							});
					}
				}
				else // the player beat his hi score, cutscene time
				{
					AdventureGameState.Instance.Player.Freeze();
					AdventureGameState.Instance.Player.GoToX(X-5*PixGame.PixelScale, ()=>
						{
						SayText("");
						AdventureGameState.Instance.Player.Animation.PlaySequence("WalkRight");
						AdventureGameState.Instance.Player.SayText("I got the Hi Score\nin "+gameName+"!", 3.0f, ()=>
							{
								PixSaveState.SetBool("BeatDeiter", true);
								SayText("What!?\nImpossible!", 3.0f, ()=>
									{
										RunningKid runningKid = new RunningKid();
										runningKid.X = X;
										runningKid.Y = Room.FloorMid-runningKid.Height;
										runningKid.Room = Room;
										Scene.AddObject(runningKid);
										
										// The runner heads just past the left edge of the camera.
										// When it arrives it is removed, and an ArcadeKid is
										// placed 50 pixels past the Arcade's StartX.
										runningKid.GoToX(Scene.CameraX-runningKid.Width, ()=>
											{
												Scene.RemoveObject(runningKid);
												Room room = AdventureGameState.Instance.GetRoom("Arcade");
												ArcadeKid arcadeKid = new ArcadeKid();
												arcadeKid.X = room.StartX+PixGame.PixelScale*50;
												room.AddObject(arcadeKid, room.FloorMid);
												
												AdventureGameState.Instance.Player.Unfreeze();
											});
										
										// Runs as soon as the runner is sent off, not when it
										// arrives, so he disappears while his runner is still on
										// screen.
										Room.RemoveObject(this);
									});
							});
						});
				}
			}
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update(secondsElapsed);
			CheckHiScores();
			
			// The timer only counts down while the player is free to move and silent.
			if(AdventureGameState.Instance.Player.CanMove && !AdventureGameState.Instance.Player.Speaking)
			{
				speechSeconds -= secondsElapsed;
				if(speechSeconds < 0)
				{
					SayText(speechBucket.Choose());
					// Next(10) gives 0–9, so lines come every 5–14 seconds.
					speechSeconds = 5 + PixGame.Random.Next(10);
				}
			}
		}
	}
	
	public class RunningKid : MovingActor
	{
		public RunningKid()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("ArcadeKid"), 7*PixGame.PixelScale, 12*PixGame.PixelScale);
			Animation.AddSequence("Stand", new int[] {0});
			Animation.AddSequence("Play", new int[] {5, 6});
			Animation.AddSequence("WalkRight", new int[] {1, 2}, 1.0f, true);
			Animation.AddSequence("WalkLeft", new int[] {3, 4}, 1.0f, true);
			
			Depth = 0.33f;
			
			RunSpeed = 400*PixGame.PixelScale;
		}
	}
}
