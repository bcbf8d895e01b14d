/*
 * Plays the little brother at the beach, switching behaviour on two save keys. On its first
 * addition, with no drop saved, a scripted sequence freezes the player, walks him toward the
 * beach's end, has him brag three times, then drops the ice cream and leaves him crying with the
 * player released. Later additions skip straight to crying. Giving him an IceCreamCone switches
 * him to eating and saves BrotherHasIceCream, which also changes his look text. Update steps the
 * script only while neither Cry nor EatIceCream is playing, and emits tear splashes while crying.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
	public class BrotherIceCream:MovingActor
	{
		/// <summary>
		/// Started from AddedToGame only when no drop is saved. Update stops stepping it once its
		/// last step plays Cry.
		/// </summary>
		ScriptedSequence sequence;

		public override string LookAtString
		{
			get
			{
				// BrotherHasIceCream is set in ItemInteract, so the text changes once the cone has
				// been given.
				return PixSaveState.HasKey("BrotherHasIceCream") ? "He seems happy, now.\nAnd more importantly,\nquiet!" : "He sure can turn on\nthe water works!";
			}
		}

		RandomBucket<string> cryBucket = new RandomBucket<string>().Add("WAAAH!",3).Add("I DROPPED MY\nICE CREAM!");
		RandomBucket<string> eatBucket = new RandomBucket<string>().Add(null, 20).Add("Yum!").Add("Slurp!").Add("I got an\nICE CREAM!");

		public BrotherIceCream()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("BrotherIceCream"),6 * PixGame.PixelScale,9 * PixGame.PixelScale);
			Animation.AddSequence("WalkLeft",new int[] { 0,1 },0f,true);
			Animation.AddSequence("Talk",new int[] { 0,1,0,0,1,0,1 },5,false);
			Animation.AddSequence("Stand",new int[] { 2 },0,false);
			// Cry and Eat are passed as callbacks to these looping sequences. Each one checks the
			// frame or who is speaking before it says anything.
			Animation.AddSequence("Cry",new int[] { 3,2 },.5f,true,Cry);
			Animation.AddSequence("EatIceCream",new int[] { 4,5,5,4,4,4,5 },1,true,Eat);

			Depth = 0.19f;
			RunSpeed = 400 * PixGame.PixelScale;

			ObeyObjectBounds = true;

			CollisionPriority = .4f;

			Name = "Little Brother";

			sequence = new ScriptedSequence();
			sequence.Steps = new SequenceStep[]
			{
				new SequenceStep
				{
					StartAction = () =>
					{
						AdventureGameState.Instance.Player.Animation.PlaySequence("WalkRight");
						AdventureGameState.Instance.Player.Freeze();
						// Walks to 20 scaled pixels short of the beach room's end. The step
						// finishes once Moving turns false.
						GoToX(AdventureGameState.Instance.GetRoom("Beach").EndX - PixGame.PixelScale * 20);
					},
					FinishCheck = s => !Moving
				},
				new SequenceStep
				{
					StepLengthSeconds = 1,
				},
				new SequenceStep
				{
					StartAction = () => {
						SayText("I got an\nICE CREAM!",2);
						Animation.PlaySequence("Talk");
					},
					StepLengthSeconds = 3,
				},
				new SequenceStep
				{
					StartAction = () => {
						SayText("I got an\nICE CREAM!",2);
						Animation.PlaySequence("Talk");
					},
					StepLengthSeconds = 3,
				},
				new SequenceStep
				{
					StartAction = () => {
						SayText("I got an...",1.5f);
						Animation.PlaySequence("Talk");
					},
					StepLengthSeconds = 1.5f,
				},

				new SequenceStep
				{
					StartAction = DropIceCream,
					StepLengthSeconds = 2,
				},
				new SequenceStep
				{
					StartAction=() => {
						AdventureGameState.Instance.Player.Unfreeze();
						Animation.PlaySequence("Cry");
					},
				}
			};
		}

		/// <summary>
		/// Sets the key that sends later AddedToGame calls straight to crying. It then throws two
		/// coloured scoops up and forward (negative DY) from beside the brother. Their slightly
		/// different Y and DX keep them apart in flight.
		/// </summary>
		void DropIceCream()
		{
			PixSaveState.SetBool("BrotherDroppedIceCream",true);
			SayText("Oops...",1);

			Animation.PlaySequence("Stand");

			IceCreamScoop scoop = new IceCreamScoop();
			scoop.Color = new PixColor(122, 174, 66);
			scoop.X = X + PixGame.PixelScale * 4;
			scoop.Y = Y + PixGame.PixelScale * 2;
			scoop.DX = PixGame.PixelScale * 11;
			scoop.DY = -PixGame.PixelScale * 15;
			scoop.Room = Room;
			Scene.AddObject(scoop);

			scoop = new IceCreamScoop();
			scoop.Color = new PixColor(212, 81, 164);
			scoop.X = X + PixGame.PixelScale * 4;
			scoop.Y = Y + PixGame.PixelScale * 3;
			scoop.DX = PixGame.PixelScale * 10;
			scoop.DY = -PixGame.PixelScale * 15;
			scoop.Room = Room;
			Scene.AddObject(scoop);
		}

		/// <summary>
		/// Countdown between tear splashes. It starts at 0, so the first splash fires on the first
		/// update that shows frame 3.
		/// </summary>
		float crySeconds;

		void Cry()
		{
			if  (Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 3)
			{
				SayText(cryBucket.Choose(),2);
			}
		}

		void Eat()
		{
			// Chatter waits while the player is talking, can't move or is hidden, and never
			// overlaps the brother's own speech.
			if (!AdventureGameState.Instance.Player.Speaking && AdventureGameState.Instance.Player.CanMove && AdventureGameState.Instance.Player.Visible)
			{
				if (!Speaking)
				{
					SayText(eatBucket.Choose(),2);
				}
			}
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			if (PixSaveState.HasKey("BrotherDroppedIceCream"))
			{
				Animation.PlaySequence("Cry");
			}
			else
			{
				sequence.Start();
			}
		}

		public override bool CanItemInteract(InventoryItem item)
		{
			return item is IceCreamCone;
		}

		public override string GetItemInteractText(InventoryItem item)
		{
			return "Give Ice Cream to Little Brother";
		}

		public override void ItemInteract(InventoryItem item)
		{
			// Clearing the player's held item uses up the cone, and saving makes the eating state
			// last.
			AdventureGameState.Instance.Player.Item = null;
			SayText("Yay!\nICE CREAM!",3);
			Animation.PlaySequence("EatIceCream");
			PixSaveState.SetBool("BrotherHasIceCream",true);
			PixSaveState.Save();
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (Animation.CurrentSequence.Name == "EatIceCream")
			{
				SpeechYOffset = PixGame.PixelScale * 4;
			}
			else if (Animation.CurrentSequence.Name == "Cry")
			{
				// While frame 3 shows, two splashes fly out left and right (DX of minus and plus 5
				// scaled pixels) every 0.1 s.
				if (Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 3)
				{
					crySeconds -= secondsElapsed;

					if (crySeconds < 0)
					{
						InGame.Instance.PixelParticleSystem.Emit("WaterSplash",X + PixGame.PixelScale,Y + PixGame.PixelScale * 2,-PixGame.PixelScale * 5,0,.1f,Color);
						InGame.Instance.PixelParticleSystem.Emit("WaterSplash",X + PixGame.PixelScale * 3,Y + PixGame.PixelScale * 2,PixGame.PixelScale * 5,0,.1f,Color);

						crySeconds = .1f;
					}
				}
			}
			else
			{
				sequence.Update(secondsElapsed);
			}
		}
	}
}
